/*
 * Checks the rules under those jobs against Model, ModelGame, Controller, SaveLoad, HealthScript
 * and AmmoManager, often without playing a scene. The rules covered are level-to-scene mapping,
 * game-over bookkeeping, save round trips, health bounds, ammo merging and single level-over,
 * along with their edge cases.
 */
using System.IO;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, with their branches and edge cases.</summary>
public class RuleTests : GameTest {
	[Theory]
	[InlineData(1u, "Level 1", 1u)]
	[InlineData(2u, "Level 2", 2u)]
	[InlineData(4u, "Level 3", 3u)]
	[InlineData(5u, "Level 5", 5u)]
	[InlineData(6u, "Level 6", 6u)]
	[InlineData(7u, "Level 7", 7u)]
	[InlineData(10u, "Level 8", 8u)]
	[InlineData(12u, "Level 11", 11u)]
	[InlineData(15u, "Level 14", 14u)]
	public void LoadLevelMapsTheLevelToItsSceneAndBaseNumber(uint level, string scene, uint baseNumber) {
		// Several levels share a lower scene: 4 plays Level 3, 10 plays Level 8, 12 plays Level 11
		// and 15 plays Level 14, and the base number follows the scene. Loading a scene by name
		// afterwards leaves the recorded base number unchanged.
		Level(level);
		Assert.Equal(scene, Scene);
		Assert.Equal(baseNumber, Model.instance.levelCurrentBaseNumber);
		Assert.Equal(baseNumber, ModelGame.instance.levelBaseNumber);
		Controller.LoadLevel("Level 2");
		Engine.Frame();
		Assert.Equal("Level 2", Scene);
		Assert.Equal(baseNumber, Model.instance.levelCurrentBaseNumber);
	}

	[Fact]
	public void GameOverRecordsAndSavesOnlyWhenThePlayerIsAlive() {
		// With the player dead, GameOver changes nothing. Alive, it moves level 14 to 15, raises
		// levelsTotal from its default 14 to 15, records 14 as beaten, unlocks 15 and saves.
		Model.instance.level = 14;
		ModelGame.instance.playerAlive = false;
		Controller.GameOver();
		Assert.Equal(14u, Model.instance.level);
		Assert.Empty(Model.instance.levelsBeat);
		Assert.False(File.Exists(SaveFile));
		ModelGame.instance.playerAlive = true;
		Controller.GameOver();
		Assert.Equal(15u, Model.instance.level);
		Assert.Equal(15u, Model.instance.levelsTotal);
		Assert.Equal(new uint[] { 14 }, Model.instance.levelsBeat);
		Assert.Contains(15u, Model.instance.levelsUnlocked);
		Assert.Equal("15", File.ReadAllLines(SaveFile)[0]);
	}

	[Fact]
	public void SaveLoadRoundTripsAndLeavesTheModelWithoutAFile() {
		// With no save file, Load leaves level 1. After a save and a reset, it restores level 6,
		// levels 1–3 unlocked, levels 1–2 beaten and the default total of 14.
		Saving.SaveLoad.Load();
		Assert.Equal(1u, Model.instance.level);
		Model.instance.level = 6;
		Model.instance.levelsUnlocked.AddRange(new uint[] { 2, 3 });
		Model.instance.levelsBeat.AddRange(new uint[] { 1, 2 });
		Saving.SaveLoad.Save();
		Model.instance.level = 1;
		Model.instance.levelsUnlocked.Clear();
		Model.instance.levelsBeat.Clear();
		Saving.SaveLoad.Load();
		Assert.Equal(6u, Model.instance.level);
		Assert.Equal(14u, Model.instance.levelsTotal);
		Assert.Equal(new uint[] { 1, 2, 3 }, Model.instance.levelsUnlocked);
		Assert.Equal(new uint[] { 1, 2 }, Model.instance.levelsBeat);
	}

	[Fact]
	public void HealthTakesDamageHealsUncappedClampsOverkillAndIgnoresItsOwnSide() {
		Level(1);
		int updates = 0;
		Player.UpdatedHealth += (sender, e) => updates++;
		Player.invincible = true;
		// Invincible, damage leaves hp at 10. Vulnerable, 4 damage gives 6, and healing 9 gives
		// 15, above max 10, for a Percent of 1.5. The player's own shot does no harm, 20 damage
		// clamps at 0, and the player object is gone one frame later.
		Assert.Equal(10, Player.Damage(4));
		Player.invincible = false;
		Assert.Equal(6, Player.Damage(4));
		Assert.Equal(15, Player.AddHealth(9));
		Assert.Equal(1.5f, Player.Percent);
		Object.Instantiate(Find("Player").GetComponentInChildren<PlayersWeapon>().shotPrefab, Find("Player").transform.position, Quaternion.identity);
		Engine.Frame();
		Assert.Equal(15, Player.hp);
		HealthScript player = Player;
		Assert.Equal(0, player.Damage(20));
		Assert.Equal(4, updates);
		Assert.Contains("sound: explosionSound", Output);
		Engine.Frame();
		Assert.Null(Find("Player"));
	}

	[Fact]
	public void DamageViewShowsMoreEffectsAsHealthFalls() {
		Level(1);
		// Damage 4 leaves 6 hp and shows effects 1 and 2; 3 more leaves 3 and shows all three;
		// healing back to 10 hides them.
		Player.Damage(4);
		Assert.Equal(new[] { false, true, true }, Effects());
		Player.Damage(3);
		Assert.Equal(new[] { true, true, true }, Effects());
		Player.AddHealth(7);
		Assert.Equal(new[] { false, false, false }, Effects());
	}

	static bool[] Effects() {
		return Enumerable.Range(0, 3).Select(i => Find("Player").transform.Find("DamageEffect" + i).gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void AmmoManagerMergesByTypeTogglesAndRemoves() {
		AmmoManager manager = new AmmoManager();
		int updates = 0;
		manager.AmmoAmountUpdated += (sender, e) => updates++;
		PowerUpAmmo first = new PowerUpAmmo(PowerUp.PowerUpType.First, 5);
		manager.AddAmmo(first);
		manager.AddAmmo(new PowerUpAmmo(PowerUp.PowerUpType.Third, 3));
		// A second First entry merges into the first object, 5 + 2 = 7, so the count stays 2.
		// After the toggle the inactive entry does not spend on Fire. Removing First shifts Third
		// to position 0, and firing 2 of its 3 leaves 1.
		manager.AddAmmo(new PowerUpAmmo(PowerUp.PowerUpType.First, 2));
		Assert.Equal(2u, manager.AmmoCount);
		Assert.Equal(7, first.Ammo);
		Assert.Equal(1, manager.GetAmmoPositionByType(PowerUp.PowerUpType.Third));
		Assert.Equal(-1, manager.GetAmmoPositionByType(PowerUp.PowerUpType.Second));
		manager.AmmoActiveToggleByType(PowerUp.PowerUpType.First);
		Assert.False(first.Active);
		first.Fire(1);
		Assert.Equal(7, first.Ammo);
		manager.RemoveAmmo(first);
		Assert.Equal(PowerUp.PowerUpType.Third, manager.GetAmmoByPosition(0).Type);
		first.Active = true;
		first.Fire(1);
		Assert.Equal(5, updates);
		manager.GetAmmoByPosition(0).Fire(2);
		Assert.Equal(1, manager.GetAmmoByPosition(0).Ammo);
		Assert.Equal(6, updates);
	}

	[Fact]
	public void ShieldRunsOutAndLeavesThePlayerVulnerable() {
		Level(1);
		RaiseShield();
		Assert.True(Player.invincible);
		// Left alone, the shield expires within 11 s and the player becomes vulnerable again with
		// the health readout back.
		Assert.True(RunUntil(() => Find("BubbleShield(Clone)") == null, 11));
		Assert.False(Player.invincible);
		Assert.Equal("HEALTH 100%", Text("HealthText"));
	}

	[Fact]
	public void PausedTimeHoldsTheLevelOverMenuBack() {
		Level(1);
		KillAllEnemies();
		Engine.Frame();
		Game.ControllerGame.Instance.PauseGame();
		// Five seconds of paused frames do not bring up the menu, but it appears within 3.1 s of
		// resuming.
		Engine.Run(5);
		Assert.Null(Find("LevelOverMenu(Clone)"));
		Game.ControllerGame.Instance.ResumeGame();
		Engine.Run(3.1f);
		Assert.NotNull(Find("LevelOverMenu(Clone)"));
	}

	[Fact]
	public void LevelEndsOnceWhetherEnemiesOrThePlayerGoFirst() {
		ModelGame.Dispose();
		ModelGame model = ModelGame.instance;
		int levelOvers = 0, healthUpdates = 0;
		model.LevelOverEvent += (sender, e) => levelOvers++;
		model.PlayerHealthUpdated += (sender, e) => healthUpdates++;
		// Setting the same health twice plus a shield value raises two health updates. Destroying
		// enemies and then the player ends the level once, yet still marks the player dead.
		model.PlayersHealth = 5;
		model.PlayersHealth = 5;
		model.PlayersShieldPower = 30;
		Assert.Equal(2, healthUpdates);
		model.AllEnemiesDestroyed();
		model.PlayerDestroyed();
		Assert.Equal(1, levelOvers);
		Assert.True(model.levelOver);
		Assert.False(model.playerAlive);
		ModelGame.Dispose();
		Assert.NotSame(model, ModelGame.instance);
	}
}
