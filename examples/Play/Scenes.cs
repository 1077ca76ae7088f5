// The scenes and prefabs that Unity's scene files would hold: the start screen and one level layout that
// every level scene uses. Art and sound are blank placeholders: sized renderers and named clips.
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each builder creates its scene's objects in code when the named scene loads; every level scene
/// gets the same layout, so levels differ only in what the game scripts do with the level number.
/// </summary>
public static class Scenes {
	// MainGame's layer rules: player shots, pickups and giant enemy parts never meet each other or the
	// player's own shots; the player (layer 0) meets enemies, enemy shots, pickups and beams.
	public const int PlayerShotLayer = 8, PickupLayer = 9, BackgroundLayer = 10, GiantPartsLayer = 11, EnemyShotLayer = 12, EnemyLayer = 13;

	public static void Register() {
		Engine.RegisterScene("Start Screen", BuildStartScreen);
		// Registers "Level 1" to "Level 14", the same 14 that Model.Init and SaveLoad.Clear give
		// as levelsTotal.
		for (int level = 1; level <= 14; level++) {
			Engine.RegisterScene("Level " + level, BuildLevel);
		}
	}

	/// <summary>
	/// The start scene needs only a camera and the StartScreen script, whose Start calls
	/// Controller.Init.
	/// </summary>
	static void BuildStartScreen() {
		Camera();
		GameObject screen = Make("StartScreen");
		screen.AddComponent<ImmersiveModeInitializer>();
		screen.AddComponent<StartScreen>();
	}

	static void BuildLevel() {
		// Built first because the player, the enemies, the power-ups and the HUD all take
		// references to these prefabs.
		Prefabs p = new Prefabs();
		Camera();
		// MainGame comes before Music, so that it applies the saved mute before the music plays on awake.
		MainGame main = Make("MainGame").AddComponent<MainGame>();
		// The AudioSource keeps its default playOnAwake, so it plays "Music" when it is enabled.
		Make("Music").AddComponent<AudioSource>().clip = new AudioClip("Music");
		Make("EventSystem").AddComponent<EventSystem>();

		GameObject background = Make("Background", null, 0, 0, BackgroundLayer);
		Sprite(background, 18, 10);
		// Scroll sets speed (s, s) and direction (d, 0), so the background moves at speed 2
		// towards +x and follows the camera.
		Scroll(background.AddComponent<ScrollingScript>(), 2, 1).isLinkedToCamera = true;
		GameObject planets = Make("Planets", null, 0, 0, BackgroundLayer);
		Scroll(planets.AddComponent<RandomScrolling>(), 1, -1).isLooping = true;
		for (int i = 0; i < 3; i++) {
			// The three planets sit at (4, 2), (12, 0) and (20, -2) under the looping Planets
			// parent, which scrolls at speed 1 towards -x.
			Sprite(Make("Planet" + i, planets.transform, 4 + 8 * i, 2 - 2 * i, BackgroundLayer), 2, 2);
		}

		BuildPlayer(p);

		GameObject enemies = Make("Enemies");
		enemies.AddComponent<EnemyManager>();
		EnemyFactory factory = enemies.AddComponent<EnemyFactory>();
		factory.enemy1 = p.enemy1;
		factory.enemy2 = p.enemy2;
		factory.enemy3 = p.enemy3;
		// The scene's three enemies come from the same builders as the factory's prefabs;
		// SetParent with false keeps their local position, so Enemy1 stays at (12, 2) under
		// Enemies at the origin.
		Enemy1(p).transform.SetParent(enemies.transform, false);
		Enemy2(p).transform.SetParent(enemies.transform, false);
		Enemy3(p).transform.SetParent(enemies.transform, false);

		// Power-ups lie on y = 0 at x = 6, 14 and 22, one of each type.
		PowerUpAt(PowerUp.PowerUpType.First, 6, p);
		PowerUpAt(PowerUp.PowerUpType.Second, 14, p);
		PowerUpAt(PowerUp.PowerUpType.Third, 22, p);

		GameObject canvas = Make("Canvas");
		GameHUD hud = canvas.AddComponent<GameHUD>();
		// HUD fields are set by name through Engine.Set, so each string must name a field of
		// GameHUD.
		Engine.Set(hud, "pauseMenu", p.pauseMenu);
		Engine.Set(hud, "health_txt", Text("HealthText", canvas));
		Engine.Set(hud, "level_txt", Text("LevelText", canvas));
		Engine.Set(hud, "enemy_txt", Text("EnemiesText", canvas));
		foreach (string colour in new[] { "yellow", "green", "blue" }) {
			// Names are built from the colour: "yellow" gives a "yellowPowerUp" object and field
			// and a "yellowPowerUp_txt" field.
			GameObject button = Make(colour + "PowerUp", canvas.transform);
			Engine.Set(hud, colour + "PowerUp", button.AddComponent<Graphic>());
			Engine.Set(hud, colour + "PowerUp_txt", Text(colour + "PowerUpText", button));
		}

		Engine.Set(main, "gameLevelOverMenu", p.levelOverMenu);
		// The Canvas component goes on the same object that holds the GameHUD.
		Engine.Set(main, "menuCanvas", canvas.AddComponent<Canvas>());

		SoundEffectsHelper sounds = Make("SoundEffectsHelper").AddComponent<SoundEffectsHelper>();
		SpecialEffectsHelper effects = Make("SpecialEffectsHelper").AddComponent<SpecialEffectsHelper>();
		// GetFields returns only public fields, and the type test skips the static instance field,
		// so every public AudioClip field gets a clip named after the field, including any added
		// later.
		foreach (FieldInfo field in typeof(SoundEffectsHelper).GetFields()) {
			if (field.FieldType == typeof(AudioClip)) {
				field.SetValue(sounds, new AudioClip(field.Name));
			}
		}
		// In the same way, every public GameObject field gets a particle-effect prefab named after
		// the field, while effectLifetime, a float, keeps its value.
		foreach (FieldInfo field in typeof(SpecialEffectsHelper).GetFields()) {
			if (field.FieldType == typeof(GameObject)) {
				field.SetValue(effects, Engine.Prefab(Effect(field.Name)));
			}
		}
	}

	static void BuildPlayer(Prefabs p) {
		// The player is on layer 0 at (-6, 0), with a 1 x 0.6 sprite and a collider of the same
		// size.
		GameObject player = Make("Player", null, -6, 0);
		Sprite(player, 1, 0.6f);
		HealthScript health = player.AddComponent<HealthScript>();
		health.hp = 10;
		health.isEnemy = false;
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.6f);
		// A "Hit" trigger makes the Animator send HitStateCompleteEvent to the player 0.3 seconds
		// later.
		player.AddComponent<Animator>().AddEvent("Hit", "HitStateCompleteEvent", 0.3f);
		player.AddComponent<PlayerScript>().BubbleShieldPrefab = p.bubbleShield.transform;
		GameObject[] damageEffects = new GameObject[3];
		for (int i = 0; i < damageEffects.Length; i++) {
			// DamageEffect0, DamageEffect1 and DamageEffect2 are children of the player, so they
			// move with it.
			damageEffects[i] = Effect("DamageEffect" + i);
			damageEffects[i].transform.SetParent(player.transform, false);
		}
		Engine.Set(player.AddComponent<DamageView>(), "damageEffects", damageEffects);
		// One forward gun and two side guns angled 20 degrees up and 20 degrees down.
		PlayersWeapon(player, "ForwardWeaponObject", 0, WeaponScript.WeaponTypes.Forward, p);
		PlayersWeapon(player, "SideWeaponTop", 20, WeaponScript.WeaponTypes.Side, p);
		PlayersWeapon(player, "SideWeaponBottom", -20, WeaponScript.WeaponTypes.Side, p);
	}

	static void PlayersWeapon(GameObject player, string name, float angle, WeaponScript.WeaponTypes type, Prefabs p) {
		// Player guns sit 0.6 in front of the ship and fire every 0.4 seconds.
		PlayersWeapon weapon = Weapon<PlayersWeapon>(player, name, 0.6f, angle, type, p.shotPlayer);
		weapon.shootingRate = 0.4f;
		weapon.shotPrefabPowerUp3 = p.shotPowerUp3.transform;
		weapon.powerUp1ShotEffectPrefab = p.powerUp1ShotEffect;
	}

	static T Weapon<T>(GameObject ship, string name, float x, float angle, WeaponScript.WeaponTypes type, GameObject shot) where T : WeaponScript {
		GameObject go = Make(name, ship.transform, x, 0);
		// Turns the gun by the given number of degrees about the z axis, so 0 points towards +x
		// and 180 towards -x.
		go.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
		T weapon = go.AddComponent<T>();
		weapon.shotPrefab = shot.transform;
		weapon.weaponType = type;
		return weapon;
	}

	// Enemies: the same builders make the scene's enemies and EnemyFactory's prefabs.

	static GameObject Enemy<T>(string name, int hp, float x, float y, float speed, Prefabs p) where T : EnemyScript {
		// Enemies use EnemyLayer, which the layer rules let meet the player.
		GameObject go = Make(name, null, x, y, EnemyLayer);
		GameObject sprite = Sprite(Make("Sprite", go.transform), 1.2f, 1.2f);
		Make("EnergizedEffect", go.transform).AddComponent<ParticleSystem>();
		go.AddComponent<HealthScript>().hp = hp;
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		Animator animator = go.AddComponent<Animator>();
		animator.AddEvent("Attack", "AttackStateCompleteEvent", 0.3f);
		animator.AddEvent("Hit", "HitStateCompleteEvent", 0.2f);
		go.AddComponent<EnemyMovement>().speed = new Vector2(speed, speed);
		T enemy = go.AddComponent<T>();
		enemy.amminoPrefab = p.ammino.transform;
		// The one child sprite serves as both the front and the rear renderer.
		Engine.Set(enemy, "frontRenderer", sprite);
		Engine.Set(enemy, "rearRenderer", sprite);
		return go;
	}

	static GameObject Enemy1(Prefabs p) {
		// The arguments are hp, x, y and speed: Enemy1 has 10 hp at (12, 2), Enemy2 has 20 at (20,
		// -2) and Enemy3 has 30 at (30, 0) moving at speed 1.
		GameObject enemy = Enemy<Enemy1>("Enemy1", 10, 12, 2, 2, p);
		// Enemy guns sit 0.6 behind the ship at 180 degrees, and the side guns at 160 and 200
		// spread 20 degrees either way.
		Weapon<WeaponScript>(enemy, "ForwardWeaponObject", -0.6f, 180, WeaponScript.WeaponTypes.Forward, p.shotEnemy).shootingRate = 1.5f;
		Weapon<WeaponScript>(enemy, "SideWeaponTop", -0.6f, 160, WeaponScript.WeaponTypes.Side, p.shotEnemy).shootingRate = 1.5f;
		Weapon<WeaponScript>(enemy, "SideWeaponBottom", -0.6f, 200, WeaponScript.WeaponTypes.Side, p.shotEnemy).shootingRate = 1.5f;
		return enemy;
	}

	static GameObject Enemy2(Prefabs p) {
		GameObject enemy = Enemy<Enemy2>("Enemy2", 20, 20, -2, 2, p);
		Weapon<WeaponScript>(enemy, "ForwardWeaponObject", -0.6f, 180, WeaponScript.WeaponTypes.Forward, p.shotEnemy).shootingRate = 2f;
		Sprite(Make("Eye", enemy.transform, -0.3f, 0.2f), 0.2f, 0.2f);
		return enemy;
	}

	static GameObject Enemy3(Prefabs p) {
		GameObject enemy = Enemy<Enemy3>("Enemy3", 30, 30, 0, 1, p);
		// Widens Enemy3's collider from the default 1 x 1 to 2 x 2.
		enemy.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
		enemy.GetComponent<Enemy3>().collisionPlayerInstantDeath = true;
		GameObject body = Make("Enemy3Body", enemy.transform);
		AudioSource sound = body.AddComponent<AudioSource>();
		sound.clip = new AudioClip("Beams");
		// Without this the AudioSource would play "Beams" as soon as it is enabled.
		sound.playOnAwake = false;
		Enemy3Body beams = body.AddComponent<Enemy3Body>();
		beams.beamTargetLeft = BeamTarget("BeamTargetLeft", body);
		beams.beamTargetRight = BeamTarget("BeamTargetRight", body);
		beams.beamTargetTop = BeamTarget("BeamTargetTop", body);
		beams.beamTargetBottom = BeamTarget("BeamTargetBottom", body);
		// The beams are thin triggers on GiantPartsLayer, which the layer rules keep from meeting
		// player shots.
		beams.weaponColliderHorz = Beam("BeamHorz", body, new Vector2(0.2f, 0.3f));
		beams.weaponColliderVert = Beam("BeamVert", body, new Vector2(0.3f, 0.2f));
		return enemy;
	}

	static GameObject BeamTarget(string name, GameObject body) {
		GameObject target = Make(name, body.transform);
		// A 3D Rigidbody, whose MovePosition sets the transform's position directly in this
		// engine.
		target.AddComponent<Rigidbody>();
		return target;
	}

	static BoxCollider2D Beam(string name, GameObject body, Vector2 size) {
		BoxCollider2D beam = Make(name, body.transform, 0, 0, GiantPartsLayer).AddComponent<BoxCollider2D>();
		beam.size = size;
		beam.isTrigger = true;
		return beam;
	}

	static void PowerUpAt(PowerUp.PowerUpType type, float x, Prefabs p) {
		// The name comes from the enum value, so the First type gives "PowerUpFirst".
		GameObject go = Sprite(Make("PowerUp" + type, null, x, 0, PickupLayer), 0.5f, 0.5f);
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		PowerUp powerUp = go.AddComponent<PowerUp>();
		powerUp.type = type;
		powerUp.hp = 1;
		// Each pickup carries 1 hp and 20 ammo of its type.
		powerUp.ammo = 20;
		powerUp.playerGlow = p.glow.GetComponent<ParticleSystem>();
	}

	/// <summary>The level's prefabs, made anew with each level scene.</summary>
	class Prefabs {
		public GameObject shotPlayer, shotPowerUp3, shotEnemy, powerUp1ShotEffect, glow, ammino, bubbleShield;
		public GameObject pauseMenu, optionsMenu, help, levelOverMenu, enemy1, enemy2, enemy3;

		/// <summary>
		/// The order matters: ShotPowerUp3 takes shotPlayer, the pause menu takes the options and
		/// help prefabs, and the enemy builders, which get this while it is still being built, read
		/// ammino and shotEnemy, so each must already be set.
		/// </summary>
		public Prefabs() {
			// Player shots do 5 damage at speed 10; enemy shots do 1 at speed 6.
			shotPlayer = Engine.Prefab(Shot<ShotPlayer>("ShotPlayer", 5, 10, PlayerShotLayer));
			GameObject powerUp3 = Shot<ShotPowerUp3>("ShotPowerUp3", 5, 10, PlayerShotLayer);
			powerUp3.GetComponent<ShotPowerUp3>().shotPrefab = shotPlayer.transform;
			shotPowerUp3 = Engine.Prefab(powerUp3);
			GameObject enemyShot = Shot<ShotEnemy>("ShotEnemy", 1, 6, EnemyShotLayer);
			enemyShot.GetComponent<ShotEnemy>().isEnemyShot = true;
			shotEnemy = Engine.Prefab(enemyShot);
			powerUp1ShotEffect = Engine.Prefab(Effect("PowerUp1ShotEffect"));
			glow = Engine.Prefab(Effect("PlayerGlow"));

			GameObject health = Sprite(Make("Ammino", null, 0, 0, PickupLayer), 0.3f, 0.3f);
			health.AddComponent<CircleCollider2D>().isTrigger = true;
			// MoveTowards leaves the pickup where it is until StartFollow gives it a target.
			health.AddComponent<MoveTowards>();
			health.AddComponent<Ammino>();
			ammino = Engine.Prefab(health);
			GameObject shield = Sprite(Make("BubbleShield"), 1.5f, 1.5f);
			shield.AddComponent<BubbleShield>();
			bubbleShield = Engine.Prefab(shield);

			GameObject options = Make("OptionsMenu");
			OptionMenusScript optionsScript = options.AddComponent<OptionMenusScript>();
			foreach (string panel in new[] { "gyroPanel", "soundPanel", "infoPanel" }) {
				// These strings match OptionMenusScript's private fields gyroPanel, soundPanel and
				// infoPanel.
				Engine.Set(optionsScript, panel, Make(panel, options.transform));
			}
			optionsMenu = Engine.Prefab(options);
			help = Engine.Prefab(Make("HelpMainInstructions"));
			GameObject pause = Make("PauseMenu");
			InGamePauseMenu pauseScript = pause.AddComponent<InGamePauseMenu>();
			Engine.Set(pauseScript, "optionsMenuPrefab", optionsMenu);
			Engine.Set(pauseScript, "helpMainInstructions", help);
			pauseMenu = Engine.Prefab(pause);
			GameObject levelOver = Make("LevelOverMenu");
			Engine.Set(levelOver.AddComponent<GameOverScript>(), "nextLevel_txt", Text("NextLevelText", levelOver));
			levelOverMenu = Engine.Prefab(levelOver);

			enemy1 = Engine.Prefab(Enemy1(this));
			enemy2 = Engine.Prefab(Enemy2(this));
			enemy3 = Engine.Prefab(Enemy3(this));
		}
	}

	static GameObject Shot<T>(string name, int damage, float speed, int layer) where T : ShotScript {
		// Every shot is a 0.3 x 0.1 sprite with a trigger circle of radius 0.15 that moves at
		// (speed, speed) on the given layer.
		GameObject shot = Sprite(Make(name, null, 0, 0, layer), 0.3f, 0.1f);
		shot.AddComponent<Rigidbody2D>();
		CircleCollider2D collider = shot.AddComponent<CircleCollider2D>();
		collider.isTrigger = true;
		collider.radius = 0.15f;
		shot.AddComponent<MoveScript>().speed = new Vector2(speed, speed);
		shot.AddComponent<T>().damage = damage;
		return shot;
	}

	// Small builders

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0) {
		GameObject go = new GameObject(name) { layer = layer };
		// With a null parent the object is a root, so the local position set next is also its
		// world position.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static void Camera() {
		GameObject camera = Make("Main Camera");
		// At z = -10 the camera is 10 units from sprites at z = 0; RendererExtensions uses that
		// distance.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
	}

	static GameObject Sprite(GameObject go, float width, float height) {
		// The size becomes the renderer's bounds, centred on the object, which IsVisibleFrom tests
		// against the camera.
		go.AddComponent<Renderer>().size = new Vector3(width, height, 0);
		return go;
	}

	static GameObject Effect(string name) {
		GameObject effect = Make(name);
		effect.AddComponent<ParticleSystem>();
		return effect;
	}

	static ScrollingScript Scroll(ScrollingScript scrolling, float speed, float direction) {
		scrolling.speed = new Vector2(speed, speed);
		scrolling.direction = new Vector2(direction, 0);
		return scrolling;
	}

	static Text Text(string name, GameObject parent) {
		return Make(name, parent.transform).AddComponent<Text>();
	}
}
