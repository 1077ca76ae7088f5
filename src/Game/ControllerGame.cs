/*
 * Lazily created singleton owning the game's AmmoManager and handling pause, resume and level end
 * for the play scene. Instance uses a double-checked lock on syncRoot, so only one instance is
 * built. Dispose clears the static reference and disposes the manager, so the next Instance call
 * builds a fresh controller with a new AmmoManager.
 */
using UnityEngine;

namespace Game {
	public sealed class ControllerGame {
		private static ControllerGame instance;
		private AmmoManager ammoManager;

		/// <summary>
		/// Sets up singleton and all dependancies
		/// </summary>
		private ControllerGame() {
			ammoManager = new AmmoManager();
		}

		private static object syncRoot = new object();

		public static ControllerGame Instance {
			get {
				if (instance == null) {
					lock (syncRoot) {
						if (instance == null) {
							instance = new ControllerGame();
						}
					}
				}
				
				return instance;
			}
		}

		/// <summary>
		/// Game over.
		/// </summary>
		public void GameOver() {
			Controller.GameOver();
		}

		/// <summary>
		/// Pauses the game.
		/// </summary>
		public void PauseGame() {
			// A timeScale of zero stops physics and scaled-time waits until ResumeGame sets it
			// back to 1.
			Time.timeScale = 0f;
		}

		/// <summary>
		/// Resumes the game.
		/// </summary>
		public void ResumeGame() {
			Time.timeScale = 1f;
		}

		/// <summary>
		/// After this call, AmmoManager on this old object returns null.
		/// </summary>
		public void Dispose() {
			instance = null;
			ammoManager.Dispose();
			ammoManager = null;
		}

		/// <summary>
		/// Gets the ammo manager.
		/// </summary>
		/// <value>The ammo manager.</value>
		public AmmoManager AmmoManager {
			get {
				return ammoManager;
			}
		}
	}
}
