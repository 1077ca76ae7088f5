// Ammo of one power-up type held by the player.
using UnityEngine;

public class PowerUpAmmo {
	/// <summary>
	/// New ammo starts active.
	/// </summary>
	private bool active = true;

	public event System.EventHandler ActiveToggledEvent;
	public event System.EventHandler AmmoUpdatedEvent;

	public PowerUpAmmo(PowerUp.PowerUpType type, int ammo) {
		Type = type;
		Ammo = ammo;
	}

	public PowerUp.PowerUpType Type { get; private set; }

	/// <summary>
	/// Settable inside the assembly, which lets AmmoManager add merged pickups.
	/// </summary>
	public int Ammo { get; internal set; }

	public ParticleSystem PowerUpGlowInstance { get; set; }

	public bool Active {
		get { return active; }
		// Raises ActiveToggledEvent on every set, even when the value does not change.
		set {
			active = value;
			if (ActiveToggledEvent != null) {
				ActiveToggledEvent(this, System.EventArgs.Empty);
			}
		}
	}

	public void Fire(int n) {
		// Inactive ammo keeps its count and raises nothing; the count has no lower bound, so
		// firing 5 with 3 left gives -2.
		if (active) {
			Ammo -= n;
			if (AmmoUpdatedEvent != null) {
				AmmoUpdatedEvent(this, System.EventArgs.Empty);
			}
		}
	}

	public void dispose() {
		if (PowerUpGlowInstance != null) {
			// Destroys the glow's whole object, if a glow was attached.
			Object.Destroy(PowerUpGlowInstance.gameObject);
		}
	}
}
