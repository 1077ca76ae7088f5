// Start scene: sets up the game and starts a new or saved game.
using UnityEngine;

public class StartScreen : MonoBehaviour {
	void Start() {
		Controller.Init();
	}

	public void NewGame() {
		Controller.StartNewGame();
	}

	public void Continue() {
		Controller.LoadLevel(string.Empty);
	}
}
