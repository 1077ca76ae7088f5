// The player's power-up ammo, in pick-up order.
using System.Collections.Generic;

namespace Game {
	/// <summary>
	/// Keeps at most one entry per power-up type and raises AmmoAmountUpdated whenever the list, an
	/// entry's count or an entry's active state changes.
	/// </summary>
	public class AmmoManager {
		private List<PowerUpAmmo> ammos = new List<PowerUpAmmo>();

		public event System.EventHandler AmmoAmountUpdated;

		public uint AmmoCount {
			get { return (uint)ammos.Count; }
		}

		public PowerUpAmmo GetAmmoByPosition(uint position) {
			// Throws ArgumentOutOfRangeException when the position is not below AmmoCount.
			return ammos[(int)position];
		}

		public int GetAmmoPositionByType(PowerUp.PowerUpType type) {
			// Returns -1 when no ammo of that type is held.
			return ammos.FindIndex(a => a.Type == type);
		}

		public void AddAmmo(PowerUpAmmo ammo) {
			int position = GetAmmoPositionByType(ammo.Type);
			if (position >= 0) {
				// A second pickup of a held type is merged into the existing entry, e.g. 20 held
				// plus 20 picked up gives 40, and the new object is dropped without a
				// subscription; setting Ammo raises no event, so the update is raised below.
				ammos[position].Ammo += ammo.Ammo;
			} else {
				ammos.Add(ammo);
				ammo.AmmoUpdatedEvent += AmmoUpdatedHandler;
			}
			OnAmmoAmountUpdated();
		}

		public void RemoveAmmo(PowerUpAmmo ammo) {
			// Raises the event only if the ammo was actually in the list.
			if (ammos.Remove(ammo)) {
				ammo.AmmoUpdatedEvent -= AmmoUpdatedHandler;
				OnAmmoAmountUpdated();
			}
		}

		public void ClearAmmos() {
			foreach (PowerUpAmmo ammo in ammos) {
				// Unsubscribes first, so ammo objects that are dropped no longer notify this
				// manager.
				ammo.AmmoUpdatedEvent -= AmmoUpdatedHandler;
			}
			ammos.Clear();
			OnAmmoAmountUpdated();
		}

		public void AmmoActiveToggleByType(PowerUp.PowerUpType type) {
			int position = GetAmmoPositionByType(type);
			if (position >= 0) {
				ammos[position].Active = !ammos[position].Active;
				OnAmmoAmountUpdated();
			}
		}

		public void Dispose() {
			// Listeners are cleared before ClearAmmos, so its final update reaches nobody.
			AmmoAmountUpdated = null;
			ClearAmmos();
		}

		private void AmmoUpdatedHandler(object sender, System.EventArgs e) {
			OnAmmoAmountUpdated();
		}

		private void OnAmmoAmountUpdated() {
			if (AmmoAmountUpdated != null) {
				AmmoAmountUpdated(this, System.EventArgs.Empty);
			}
		}
	}
}
