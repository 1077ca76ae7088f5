/*
 * Per-scene game setup: it sets layer collision rules, resets the shared ModelGame state for the
 * current level, applies music settings, and waits for the level to end. When LevelOverEvent
 * arrives, it waits three seconds, records the result through ControllerGame, and shows the
 * level-over menu on the canvas. OnDestroy unsubscribes and disposes both game singletons, so the
 * next scene starts with fresh ones.
 */
using UnityEngine;
using System.Collections;

public class MainGame : MonoBehaviour {
	[SerializeField]
	private GameObject gameLevelOverMenu;
	[SerializeField]
	private Canvas menuCanvas;
	private bool levelOver = false;

	private IEnumerator GameOverCount() {
		// WaitForSeconds uses scaled time, so a paused game with timeScale 0 holds the level-over
		// menu back until it resumes.
		yield return new WaitForSeconds(3);
		GameOver();
	}

	void Awake() {
		//Ignore Layer Collisions between PlayerShot, EnemyBullet, Player
		Physics2D.IgnoreLayerCollision(8, 9, true);
		Physics2D.IgnoreLayerCollision(8, 10, true);
		Physics2D.IgnoreLayerCollision(10, 9, true);
		//Ignore Collision for Giant enemy parts
		Physics2D.IgnoreLayerCollision(10, 11, true);
		Physics2D.IgnoreLayerCollision(11, 11, true);
		Physics2D.IgnoreLayerCollision(11, 12, true);
		Physics2D.IgnoreLayerCollision(11, 8, true);
		Physics2D.IgnoreLayerCollision(11, 9, true);

		// The scene's object must be named exactly "Player" for ModelGame to get it.
		Game.ModelGame.instance.playerGameObj = GameObject.Find("Player");
		Game.ModelGame.instance.level = Model.instance.level;
		Game.ModelGame.instance.levelOver = false;
		Game.ModelGame.instance.playerAlive = true;

		Controller.SetUpMusic();
		Controller.MusicUpDateMute();

		Game.ModelGame.instance.PlayerDestroyedEvent += PlayerDestroyedHandler;
		Game.ModelGame.instance.LevelOverEvent += LevelOverHandler;
	}

	void PlayerDestroyedHandler(object sender, System.EventArgs e) {
		Game.ModelGame.instance.PlayerDestroyedEvent -= PlayerDestroyedHandler;
	}

	void LevelOverHandler(object sender, System.EventArgs e) {
		Game.ModelGame.instance.LevelOverEvent -= LevelOverHandler;
		// The levelOver flag ensures the countdown starts only once, even if the event is raised
		// more than once.
		if (!levelOver) {
			levelOver = true;
			StartCoroutine(GameOverCount());
		}
	}

	void GameOver() {
		StopCoroutine(GameOverCount());
		Game.ControllerGame.Instance.GameOver();
		GameObject levelOverMenu = Instantiate(gameLevelOverMenu);
		// Passing false keeps the prefab's local layout instead of its world position under the
		// canvas.
		levelOverMenu.transform.SetParent(menuCanvas.transform, false);
	}

	void OnDestroy() {
		Game.ModelGame.instance.LevelOverEvent -= LevelOverHandler;
		Game.ModelGame.instance.PlayerDestroyedEvent -= PlayerDestroyedHandler;
		Game.ModelGame.Dispose();
		Game.ControllerGame.Instance.Dispose();
	}
}
