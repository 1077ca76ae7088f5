/*
 * Static glue between scenes and the shared Model: it seeds level 1 and loads the save once, maps
 * the current level number to a scene, records progress and saves when a level ends with the
 * player alive, and drives the music and sound-effect mute flags. Model setters for the mute flags
 * take accessCode as an extra argument, and SFX changes are pushed to SoundEffectsHelper right
 * after being stored. The two Test methods rewrite the unlock and beat lists, then reload saved
 * data so the Model matches what was written.
 */
using UnityEngine;
using Saving;

public class Controller  {
	/// <summary>
	/// Passed to Model.SetMuteMusic and Model.SetMuteSFX; it is never compared or changed here.
	/// </summary>
	private static string accessCode = "just a means to require second thought before accessing";


	public static void Init() {
		// Runs only while the Model is not yet initialized, so repeated calls from different
		// scenes do not reload the save or re-add level 1.
		if (!Model.instance.initialized) {
			Model.instance.Init();
			//KnockOff a way to make sure first level is always unlocked
			Model.instance.levelsUnlocked.Add(1);
			LoadSavedData();//Will Load saved Stuff so what was saved is not lost, Remember the Levels unlocked Slot 0 should never be overwritten

		}
	}

	public static void LoadSavedData() {
		SaveLoad.Load();
	}

	public static void LoadStartScreen() {
		Application.LoadLevel("Start Screen");
	}

	/// <summary>
	/// A non-empty scene name is loaded directly and leaves levelCurrentBaseNumber untouched;
	/// otherwise the level number picks a scene and levelCurrentBaseNumber is set to the first
	/// level of that scene's group.
	/// </summary>
	public static void LoadLevel(string scene = "") {
		if (scene != string.Empty) {
			Debug.Log(scene);
			Application.LoadLevel(scene);
			return;
		}

		switch (Model.instance.level) {
		case 1:
			Model.instance.levelCurrentBaseNumber = 1;
			Application.LoadLevel("Level 1");
			break;
		case 2:
			Model.instance.levelCurrentBaseNumber = 2;
			Application.LoadLevel("Level 2");
			break;
		case 3:
		// Several level numbers share one scene: level 4 loads "Level 3" with base 3, level 9
		// loads "Level 8" with base 8, level 12 loads "Level 11" with base 11.
		case 4:
			Model.instance.levelCurrentBaseNumber = 3;
			Application.LoadLevel("Level 3");
			break;
		case 5:
			Model.instance.levelCurrentBaseNumber = 5;
			Application.LoadLevel("Level 5");
			break;
		case 6:
			Model.instance.levelCurrentBaseNumber = 6;
			Application.LoadLevel("Level 6");
			break;
		case 7:
			Model.instance.levelCurrentBaseNumber = 7;
			Application.LoadLevel("Level 7");
			break;
		case 8:
		case 9:
		case 10:
			Model.instance.levelCurrentBaseNumber = 8;
			Application.LoadLevel("Level 8");
			break;
		case 11:
		case 12:
		case 13:
			Model.instance.levelCurrentBaseNumber = 11;
			Application.LoadLevel("Level 11");
			break;
		// Any number not listed above, including 0 and everything from 14 up, loads "Level 14"
		// with base 14.
		default:
			Model.instance.levelCurrentBaseNumber = 14;
			Application.LoadLevel("Level 14");
			break;
		}
	}

	public static void StartNewGame() {
		SetNewGameData();
		LoadLevel(string.Empty);
	}

	public static void SetNewGameData() {
		Model.instance.levelsBeat.Clear();
		Model.instance.level = 1;
		Model.instance.levelsUnlocked.Clear();
		Model.instance.levelsUnlocked.Add(1);
	}

	public static void GameOver() {
		// Progress is recorded only when the player survived, so a death leaves the level, lists
		// and save unchanged.
		if (Game.ModelGame.instance.playerAlive) {
			Model.instance.levelsBeat.Add(Model.instance.level);
			// Example: finishing level 5 with levelsTotal 5 marks 5 beaten, moves to level 6,
			// unlocks 6 and raises levelsTotal to 6 before saving.
			Model.instance.level++;
			Model.instance.levelsUnlocked.Add(Model.instance.level);
			if (Model.instance.level > Model.instance.levelsTotal) {
				Model.instance.levelsTotal = Model.instance.level;
			}
			SaveLoad.Save();
		}
	}

	public static void SetUpMusic() {
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		//set perminant when debugging audio, can add a button that has access to this to mute audio in game eventually
		music.ignoreListenerVolume = true;
	}

	public static void MusicUpDateMute() {
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		music.mute = Model.instance.GetMuteMusic();
	}

	/// <summary>
	/// Flips the stored music mute flag and applies the new value to the Music AudioSource at once:
	/// unmuted becomes muted, muted becomes unmuted, and the result of SetMuteMusic is returned.
	/// </summary>
	public static bool MuteMusicToggle() {
		bool mute = true;
		bool muted = Model.instance.GetMuteMusic();
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		switch (muted) {
		case false:
			music.mute = mute;
			muted = mute;
			break;
		case true:
			mute = false;
			music.mute = mute;
			muted = mute;
			break;
		}
		return Model.instance.SetMuteMusic(accessCode, muted);
	}

	public static bool MuteSFXToggle() {
		// The new value is the opposite of the stored one, so each call alternates between muted
		// and unmuted.
		return SetSFXMute(!Model.instance.GetMuteSFX());
	}

	/// <summary>
	/// Sets the SFX mute.
	/// called from setOptionsSpawn.cs
	/// </summary>
	/// <returns><c>true</c>, if SFX mute was set, <c>false</c> otherwise.</returns>
	/// <param name="value">If set to <c>true</c> value.</param>
	public static bool SetSFXMute(bool value) {
		bool sound = Model.instance.SetMuteSFX(accessCode, value);
		SoundEffectsHelper.instance.UpdateSFXMute();
		return sound;
	}

	/// <summary>
	/// For debugging only - can be called to unlock all levels
	/// called in setOptionsSpawn which is only active in levelChooser
	/// can move back to start screen as long as flag for
	/// active object modleChooser is removed.
	/// </summary>
	public static void TestUnlockAllLevels() {
		Model.instance.levelsBeat.Clear();
		Model.instance.levelsUnlocked.Clear();
		// Unlocks every level from 2 to levelsTotal; level 1 is added back by the next loop.
		for (uint i = 2; i <= Model.instance.levelsTotal; i++) {
			Model.instance.levelsUnlocked.Add(i);
		}
		// Marks 1 to levelsTotal minus 1 as beaten and unlocked, so with levelsTotal 14 levels 1
		// to 13 count as beaten and all 14 are unlocked.
		for (uint i = 1; i < Model.instance.levelsTotal; i++) {
			Model.instance.levelsBeat.Add(i);
			Model.instance.levelsUnlocked.Add(i);
		}
		SaveLoad.Save();
		LoadSavedData();
	}

	/// <summary>
	/// For debugging only - can be called to clear all saved levels
	/// called in setOptionsSpawn which is only active in levelChooser
	/// can move back to start screen.
	/// </summary>
	public static void TestClearSavedData() {
		SaveLoad.Clear();
		LoadSavedData();
	}

}
