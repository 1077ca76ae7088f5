// Per-scene game state; the HUD and MainGame listen to its events.
using UnityEngine;

namespace Game {
	public class ModelGame {
		/// <summary>
		/// Created lazily on first access; Dispose drops it, so the next access starts with fresh
		/// state.
		/// </summary>
		private static ModelGame _instance;

		public static ModelGame instance {
			get {
				if (_instance == null) {
					_instance = new ModelGame();
				}
				return _instance;
			}
		}

		public static void Dispose() {
			_instance = null;
		}

		public GameObject playerGameObj;
		public uint level;
		public bool levelOver;
		public bool playerAlive;
		public int playersMaxHealth;

		private int playersHealth;
		private int playersShieldPower;
		private int enemiesAlive;

		public event System.EventHandler PlayerHealthUpdated;
		public event System.EventHandler EnemiesAliveUpdated;
		public event System.EventHandler PlayerDestroyedEvent;
		public event System.EventHandler LevelOverEvent;

		public uint levelBaseNumber {
			// Read through from the Model, which outlives this state.
			get { return Model.instance.levelCurrentBaseNumber; }
		}

		public int PlayersHealth {
			get { return playersHealth; }
			set { Change(ref playersHealth, value, PlayerHealthUpdated); }
		}

		public int PlayersShieldPower {
			get { return playersShieldPower; }
			// Shield changes raise PlayerHealthUpdated too, so the listeners of that one event see
			// both values.
			set { Change(ref playersShieldPower, value, PlayerHealthUpdated); }
		}

		public int EnemiesAlive {
			get { return enemiesAlive; }
			set { Change(ref enemiesAlive, value, EnemiesAliveUpdated); }
		}

		public void AllEnemiesDestroyed() {
			EndLevel();
		}

		public void PlayerDestroyed() {
			playerAlive = false;
			// PlayerDestroyedEvent is raised before LevelOverEvent.
			Raise(PlayerDestroyedEvent);
			EndLevel();
		}

		private void EndLevel() {
			// Ensures LevelOverEvent fires at most once per instance, even if the player dies and
			// all enemies are destroyed.
			if (!levelOver) {
				levelOver = true;
				Raise(LevelOverEvent);
			}
		}

		private void Change(ref int field, int value, System.EventHandler handler) {
			// Setting the same value again raises nothing.
			if (field != value) {
				field = value;
				Raise(handler);
			}
		}

		private void Raise(System.EventHandler handler) {
			if (handler != null) {
				handler(this, System.EventArgs.Empty);
			}
		}
	}
}
