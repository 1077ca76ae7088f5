using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each of the game's jobs, run from its scenes as a player would reach them.</summary>
public class JobTests : GameTest {
	[Fact]
	public void StartScreenSeedsLevelOneLoadsTheSaveAndStartsOrContinues() {
		// Level 5 is written to the save file and initialized is cleared, so the start screen's
		// level can only come from that save.
		Model.instance.level = 5;
		Saving.SaveLoad.Save();
		Model.instance.initialized = false;
		Load("Start Screen");
		Assert.Equal(5u, Model.instance.level);
		Click("StartScreen", "Continue");
		Assert.Equal("Level 5", Scene);
		// Continue from level 5 lands on the Level 5 scene with base number 5, the same number,
		// unlike levels such as 4 that share a lower scene.
		Assert.Equal(5u, Model.instance.levelCurrentBaseNumber);
		Load("Start Screen");
		Click("StartScreen", "NewGame");
		Assert.Equal("Level 1", Scene);
		Assert.Equal(1u, Model.instance.level);
	}

	[Fact]
	public void LevelSetUpResetsTheGameModelAndShowsTheHud() {
		// Music is muted before loading, so the checks below show that setup applies the stored
		// flag and the Music sound never plays.
		Model.instance.SetMuteMusic("", true);
		Level(1);
		Assert.Equal("HEALTH 100%", Text("HealthText"));
		Assert.Equal("LEVEL 1", Text("LevelText"));
		Assert.Equal("ENEMIES 3", Text("EnemiesText"));
		Assert.True(Game.ModelGame.instance.playerAlive);
		Assert.Same(Find("Player"), Game.ModelGame.instance.playerGameObj);
		Assert.True(Get<AudioSource>("Music").mute);
		Assert.DoesNotContain("sound: Music", Output);
	}

	[Fact]
	public void FlyingStaysInsideTheViewWhileTheBackgroundsScroll() {
		Level(1);
		// Holding up and left for four seconds drives the player into the view's top-left corner
		// while the camera scrolls. A camera x near 8 after 4 s means about 2 units per second.
		// The player must sit exactly 5 above and 5·16/9 ≈ 8.89 left of the camera.
		Input.SetAxis("Vertical", 1);
		Input.SetAxis("Horizontal", -1);
		Engine.Run(4);
		Vector3 camera = Camera.main.transform.position;
		Assert.InRange(camera.x, 7.9f, 8.2f);
		Assert.Equal(camera.y + 5f, Find("Player").transform.position.y, 2);
		Assert.Equal(camera.x - 5f * 16f / 9f, Find("Player").transform.position.x, 2);
		Assert.Equal(camera.x, Find("Background").transform.position.x, 2);
		// Planet0 must end up more than 5 units right of the camera within four more seconds.
		Assert.True(RunUntil(() => Find("Planet0").transform.position.x > Camera.main.transform.position.x + 5, 4));
	}

	[Fact]
	public void TiltSteersOnMobileFromWhereItWasRecalibrated() {
		// The tilt present at load, 0.5, becomes the zero point, so holding it keeps the player at
		// y 0. Raising it to 0.6 must lift the player above y 1 within a second.
		Application.isMobilePlatform = true;
		Input.acceleration = new Vector3(0, 0.5f, 0);
		Level(1);
		Engine.Run(1);
		Assert.Equal(0f, Find("Player").transform.position.y, 2);
		Input.acceleration = new Vector3(0, 0.6f, 0);
		Engine.Run(1);
		Assert.True(Find("Player").transform.position.y > 1f);
	}

	[Fact]
	public void ShotsHitEnemiesAndEnemyShots() {
		Level(1);
		GameObject enemy = Find("Enemy1");
		// Enemy1's collider starts disabled, so the test waits until a shot can register on it.
		RunUntil(() => enemy.GetComponent<BoxCollider2D>().enabled, 3);
		// 2.5 units left of the enemy, on its row, puts it in the player's line of fire.
		Find("Player").transform.position = enemy.transform.position - new Vector3(2.5f, 0, 0);
		Input.Press("Fire1");
		RunUntil(() => enemy.GetComponent<HealthScript>().hp < 10, 0.5f);
		// The enemy starts at 10 hp, so one hit leaving 5 shows that a player shot deals 5.
		Assert.Equal(5, enemy.GetComponent<HealthScript>().hp);
		Assert.Contains("sound: shotHitSound", Output);
		Assert.NotNull(Find("hitEnemyEffect(Clone)"));

		WeaponScript enemyWeapon = enemy.transform.Find("ForwardWeaponObject").GetComponent<WeaponScript>();
		// A cooldown of -1 lets the direct Attack call fire at once instead of waiting on the
		// weapon's timer.
		enemyWeapon.ResetShootCoolDown(-1);
		enemyWeapon.Attack(true, enemy.GetComponent<Rigidbody2D>());
		GameObject enemyShot = Find("ShotEnemy(Clone)");
		// A player shot spawned on the enemy shot must destroy both within 0.1 s. Unity's
		// overloaded == reports destroyed objects as null, which the assert relies on.
		GameObject shot = (GameObject)Object.Instantiate(Find("Player").GetComponentInChildren<PlayersWeapon>().shotPrefab.gameObject, enemyShot.transform.position, Quaternion.identity);
		Engine.Run(0.1f);
		Assert.True(shot == null && enemyShot == null);
	}

	[Fact]
	public void EnemiesWaitForTheViewAttackAndComeBackEnergized() {
		Level(1);
		// With the player's collider off, nothing the enemy does can end the run during these
		// waits of up to 18 s.
		Find("Player").GetComponent<BoxCollider2D>().enabled = false;
		EnemyMovement movement = Get<EnemyMovement>("Enemy1");
		Assert.False(movement.enabled);
		Assert.True(RunUntil(() => movement.enabled, 2));
		Assert.True(RunUntil(() => Output.Contains("sound: enemyShotSound"), 3));
		// After moving and firing, Enemy1 must pass through SecondAttack and come back to
		// FirstAttack. Its hp and maxHP have then both gone from 10 to 20, and it sits beyond the
		// right edge of the view.
		Assert.True(RunUntil(() => movement.state == EnemyMovement.State.SecondAttack, 8));
		Assert.True(RunUntil(() => movement.state == EnemyMovement.State.FirstAttack, 5));
		Assert.Equal(20, Get<HealthScript>("Enemy1").hp);
		Assert.Equal(20, Get<HealthScript>("Enemy1").maxHP);
		Assert.True(Find("Enemy1").transform.position.x > Camera.main.transform.position.x + 5f * 16f / 9f);
	}

	[Fact]
	public void EnemyTwoAimsItsWeaponAndEyeAtThePlayer() {
		Level(1);
		GameObject enemy = Find("Enemy2");
		// From (5, 3) the eye must point along the line to the player, to one decimal place in
		// radians, and the forward weapon must point downward.
		enemy.transform.position = new Vector3(5, 3, 0);
		Engine.Run(0.5f);
		Vector3 towardsPlayer = Find("Player").transform.position - enemy.transform.Find("Eye").position;
		Vector3 eye = enemy.transform.Find("Eye").right;
		Assert.Equal(Mathf.Atan2(towardsPlayer.y, towardsPlayer.x), Mathf.Atan2(eye.y, eye.x), 1);
		Assert.True(enemy.transform.Find("ForwardWeaponObject").right.y < 0);
	}

	[Fact]
	public void EnemyFactoryAddsEnemiesForLevelsPastTheScenesBase() {
		// Level 4 uses the Level 3 scene. The factory fills it to 10 enemies: five Enemy1, three
		// Enemy2 and two Enemy3, against 3 enemies on level 1.
		Level(4);
		Assert.Contains("scene: Level 3", Output);
		Assert.Equal("ENEMIES 10", Text("EnemiesText"));
		EnemyScript[] enemies = Find("Enemies").GetComponentsInChildren<EnemyScript>();
		Assert.Equal(new[] { 5, 3, 2 }, new[] { typeof(Enemy1), typeof(Enemy2), typeof(Enemy3) }.Select(t => enemies.Count(e => e.GetType() == t)));
	}

	[Fact]
	public void DeadEnemiesExplodeAndDropHealthThatHealsOrExpires() {
		Level(1);
		Get<HealthScript>("Enemy3").Kill();
		Engine.Frame();
		Assert.Contains("sound: explosionSound", Output);
		Assert.NotNull(Find("destroyEnemyEffect(Clone)"));
		// Enemy3's death drops three Ammino pickups. Moving one onto a player at 5 hp gives 6, so
		// each pickup heals 1. The other two expire within four more seconds.
		Assert.Equal(3, Engine.SceneObjects.Count(go => go.name == "Ammino(Clone)"));
		Player.hp = 5;
		MoveTo(Find("Ammino(Clone)"), Find("Player"));
		Engine.Run(0.5f);
		Assert.Equal(6, Player.hp);
		Assert.Contains("sound: collectHealthEndSound", Output);
		Engine.Run(4);
		Assert.Null(Find("Ammino(Clone)"));
		Assert.Contains("sound: collectableHealthExpiredSound", Output);
	}

	[Fact]
	public void HealingPastFullRaisesAShieldThatDrainsAndBreaksOnAHit() {
		Level(1);
		// Healing at full health raises the shield. The readout "SHIELD 100" drains to 89–91 after
		// one second, and Substring(7) skips "SHIELD ". A hit of 3 then breaks the shield and
		// leaves hp at 10.
		RaiseShield();
		Assert.NotNull(Find("BubbleShield(Clone)"));
		Assert.True(Player.invincible);
		Assert.Equal("SHIELD 100", Text("HealthText"));
		Engine.Run(1);
		Assert.InRange(int.Parse(Text("HealthText").Substring(7)), 89, 91);
		Player.Damage(3);
		Engine.Frame();
		Assert.Null(Find("BubbleShield(Clone)"));
		Assert.Equal(10, Player.hp);
		Assert.Equal("HEALTH 100%", Text("HealthText"));
	}

	[Fact]
	public void PowerUpsGiveAmmoGlowButtonsAndWeaponsUntilSpentOrHit() {
		Level(1);
		// Picking up the first two power-ups adds the glow, 20 yellow ammo and the top side
		// weapon.
		MoveTo(Find("PowerUpFirst"), Find("Player"));
		Engine.Frame();
		MoveTo(Find("PowerUpSecond"), Find("Player"));
		Engine.Frame();
		Assert.NotNull(Find("PlayerGlow(Clone)"));
		Assert.Equal("20", Text("yellowPowerUpText"));
		Assert.True(Find("SideWeaponTop").GetComponent<PlayersWeapon>().enabled);
		Input.Hold("Fire1");
		Engine.Run(1);
		// One second of held fire leaves 12 player shots on screen while yellow ammo falls from 20
		// to 16.
		Assert.Equal(12, Engine.SceneObjects.Count(go => go.name == "ShotPlayer(Clone)"));
		Assert.Equal("16", Text("yellowPowerUpText"));
		// X dims the green button to alpha 0.3 and turns the side weapon off. Any single hit
		// afterwards removes the yellow button, the glow and every ammo entry.
		Input.Press("X");
		Engine.Frame();
		Assert.Equal(0.3f, Get<Graphic>("greenPowerUp").color.a, 3);
		Assert.False(Find("SideWeaponTop").GetComponent<PlayersWeapon>().enabled);
		Player.Damage(1);
		Engine.Frame();
		Assert.Null(Find("yellowPowerUp"));
		Assert.Null(Find("PlayerGlow(Clone)"));
		Assert.Equal(0u, Game.ControllerGame.Instance.AmmoManager.AmmoCount);
	}

	[Fact]
	public void ThirdPowerUpShotsBurstIntoThree() {
		Level(1);
		MoveTo(Find("PowerUpThird"), Find("Player"));
		Engine.Frame();
		GameObject enemy = Find("Enemy1");
		RunUntil(() => enemy.GetComponent<BoxCollider2D>().enabled, 3);
		Find("Player").transform.position = enemy.transform.position - new Vector3(2.5f, 0, 0);
		Input.Press("Fire1");
		Engine.Frame();
		// The third power-up's shot flies as one ShotPowerUp3, then within a second is replaced by
		// three ShotPlayer shots. One such shot leaves the blue count at 19.
		Assert.NotNull(Find("ShotPowerUp3(Clone)"));
		Assert.True(RunUntil(() => Find("ShotPowerUp3(Clone)") == null, 1));
		Assert.Equal(3, Engine.SceneObjects.Count(go => go.name == "ShotPlayer(Clone)"));
		Assert.Equal("19", Text("bluePowerUpText"));
	}

	[Fact]
	public void EnemyShotsHurtUntilDeathEndsTheLevelLost() {
		Level(1);
		GameObject enemy = Find("Enemy1");
		RunUntil(() => enemy.GetComponent<BoxCollider2D>().enabled, 3);
		WeaponScript weapon = enemy.transform.Find("ForwardWeaponObject").GetComponent<WeaponScript>();
		weapon.ResetShootCoolDown(-1);
		weapon.Attack(true, enemy.GetComponent<Rigidbody2D>());
		// One enemy shot takes hp from 10 to 9, which reads 90% and shows DamageEffect2 but not
		// DamageEffect1.
		MoveTo(Find("ShotEnemy(Clone)"), Find("Player"));
		Engine.Frame();
		Assert.Equal(9, Player.hp);
		Assert.Equal("HEALTH 90%", Text("HealthText"));
		Assert.NotNull(Find("DamageEffect2"));
		Assert.Null(Find("DamageEffect1"));
		// Ramming Enemy1 destroys its HealthScript and costs the player one more hp, leaving 8.
		Find("Player").transform.position = enemy.transform.position;
		Engine.Frame();
		Assert.Null(enemy.GetComponent<HealthScript>());
		Assert.Equal(8, Player.hp);

		GameObject giant = Find("Enemy3");
		giant.transform.position = Camera.main.transform.position + new Vector3(5, 0, 10);
		// Every frame the player is kept on the giant's row, 7 units left of the camera, until the
		// player is destroyed. The null check is needed because Find returns null once the player
		// is gone.
		Assert.True(RunUntil(() => {
			if (Find("Player") != null) {
				Find("Player").transform.position = new Vector3(Camera.main.transform.position.x - 7, giant.transform.position.y, 0);
			}
			return Find("Player") == null;
		}, 3));
		Assert.False(Game.ModelGame.instance.playerAlive);
		// The lost menu appears 3 s after death; level stays 1 and nothing is saved.
		Engine.Run(3.1f);
		Assert.Equal("YOU LOST! RETRY LEVEL?", Text("NextLevelText"));
		Assert.Equal(1u, Model.instance.level);
		Assert.False(File.Exists(SaveFile));
	}

	[Fact]
	public void AllEnemiesGoneWinsTheLevelSavesAndOffersTheNext() {
		Level(1);
		Player.invincible = true;
		KillAllEnemies();
		// The menu must still be absent at 2.9 s and present by 3.1 s. The win raises the level to
		// 2, records level 1 as beaten, and writes "2" as the save file's first line.
		Engine.Run(2.9f);
		Assert.Null(Find("LevelOverMenu(Clone)"));
		Engine.Run(0.2f);
		Assert.Equal("YOU WON! PLAY NEXT LEVEL?", Text("NextLevelText"));
		Assert.Equal(2u, Model.instance.level);
		Assert.Equal(new uint[] { 1 }, Model.instance.levelsBeat);
		Assert.Equal("2", File.ReadAllLines(SaveFile)[0]);
		Click("LevelOverMenu(Clone)", "NextLevel");
		Assert.Equal("Level 2", Scene);
		// This extra frame matches the second frame Level runs after loading, so Level 2's enemies
		// exist before they are killed.
		Engine.Frame();
		KillAllEnemies();
		Engine.Run(3.1f);
		Click("LevelOverMenu(Clone)", "MainMenu");
		Assert.Equal("Start Screen", Scene);
	}

	[Fact]
	public void PauseMenuStopsTimeAndOffersItsButtons() {
		Level(1);
		Click("Canvas", "PauseButton");
		// At time scale 0 a second of frames must leave the camera where it was.
		Assert.Equal(0f, Time.timeScale);
		Vector3 camera = Camera.main.transform.position;
		Engine.Run(1);
		Assert.Equal(camera.x, Camera.main.transform.position.x);
		Click("PauseMenu(Clone)", "Sound");
		Assert.True(Find("soundPanel").activeInHierarchy);
		// Both mute buttons are clicked while paused, and each must take effect on the Music
		// source and the stored SFX flag.
		Click("OptionsMenu(Clone)", "MuteMusic");
		Click("OptionsMenu(Clone)", "MuteSFX");
		Assert.True(Get<AudioSource>("Music").mute);
		Assert.True(Model.instance.GetMuteSFX());
		Click("OptionsMenu(Clone)", "Close");
		Click("PauseMenu(Clone)", "Info");
		Assert.True(Find("infoPanel").activeInHierarchy);
		Click("PauseMenu(Clone)", "Help");
		Assert.NotNull(Find("HelpMainInstructions(Clone)"));
		Click("PauseMenu(Clone)", "Recalibrate");
		Assert.True(Find("gyroPanel").activeInHierarchy);
		Click("OptionsMenu(Clone)", "Recalibrate");
		Click("PauseMenu(Clone)", "Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Find("PauseMenu(Clone)"));
		Click("Canvas", "PauseButton");
		// Restart and MainMenu must each leave time running at 1, even though the game was paused
		// when they were clicked.
		Click("PauseMenu(Clone)", "Restart");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Level 1", Scene);
		Engine.Frame();
		Click("Canvas", "PauseButton");
		Click("PauseMenu(Clone)", "MainMenu");
		Assert.Equal("Start Screen", Scene);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void MutedSoundEffectsStaySilent() {
		Level(1);
		// With SFX muted a kill logs no explosion sound; after unmuting, the next kill logs one.
		Controller.SetSFXMute(true);
		Get<HealthScript>("Enemy1").Kill();
		Engine.Frame();
		Assert.DoesNotContain("sound: explosionSound", Output);
		Controller.SetSFXMute(false);
		Get<HealthScript>("Enemy2").Kill();
		Engine.Frame();
		Assert.Contains("sound: explosionSound", Output);
	}

	[Fact]
	public void SavedProgressIsRewrittenOrClearedAndReloaded() {
		// Unlocking all levels marks 1–13 beaten and 14 distinct levels unlocked. LoadSavedData
		// restores all 13 after the list is cleared in memory, so the unlock was saved. Clearing
		// deletes the file and leaves only level 1 unlocked.
		Controller.TestUnlockAllLevels();
		Assert.Equal(Enumerable.Range(1, 13).Select(i => (uint)i), Model.instance.levelsBeat);
		Assert.Equal(14, Model.instance.levelsUnlocked.Distinct().Count());
		Model.instance.levelsBeat.Clear();
		Controller.LoadSavedData();
		Assert.Equal(13, Model.instance.levelsBeat.Count);
		Controller.TestClearSavedData();
		Assert.False(File.Exists(SaveFile));
		Assert.Empty(Model.instance.levelsBeat);
		Assert.Equal(new uint[] { 1 }, Model.instance.levelsUnlocked);
	}

	[Fact]
	public void MuteCallsFlipAndApplyTheStoredFlags() {
		Level(1);
		// Each toggle returns the new mute state. MusicUpDateMute pushes a flag set directly on
		// the model onto the Music source.
		Assert.True(Controller.MuteMusicToggle());
		Assert.True(Get<AudioSource>("Music").mute);
		Assert.False(Controller.MuteMusicToggle());
		Assert.False(Get<AudioSource>("Music").mute);
		Model.instance.SetMuteMusic("", true);
		Controller.MusicUpDateMute();
		Assert.True(Get<AudioSource>("Music").mute);
		Assert.True(Controller.MuteSFXToggle());
		Assert.False(Controller.MuteSFXToggle());
	}

	[Fact]
	public void ControllerGamePausesResumesAndStartsFreshAfterDispose() {
		// PauseGame and ResumeGame set time scale 0 and 1. Dispose drops the AmmoManager, and the
		// next Instance call builds a new controller with a new manager.
		Game.ControllerGame controller = Game.ControllerGame.Instance;
		controller.PauseGame();
		Assert.Equal(0f, Time.timeScale);
		controller.ResumeGame();
		Assert.Equal(1f, Time.timeScale);
		Game.AmmoManager ammo = controller.AmmoManager;
		controller.Dispose();
		Assert.Null(controller.AmmoManager);
		Assert.NotSame(controller, Game.ControllerGame.Instance);
		Assert.NotSame(ammo, Game.ControllerGame.Instance.AmmoManager);
	}

	[Fact]
	public void ImmersiveModeDoesNothing() {
		Load("Start Screen");
		// The start screen carries the initializer, yet AddCurrentActivity returns false here.
		Assert.NotNull(Get<ImmersiveModeInitializer>("StartScreen"));
		Assert.False(ImmersiveMode.AddCurrentActivity());
	}
}
