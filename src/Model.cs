// Shared game progress and settings, kept across scenes.
using UnityEngine;
using System.Collections.Generic;

public class Model {
	/// <summary>
	/// A single instance for the whole run, so progress and mute settings survive scene loads while
	/// ModelGame is dropped.
	/// </summary>
	public static readonly Model instance = new Model();

	public bool initialized;
	public uint level = 1;
	public uint levelCurrentBaseNumber;
	public uint levelsTotal;
	public List<uint> levelsUnlocked = new List<uint>();
	public List<uint> levelsBeat = new List<uint>();

	private bool muteMusic;
	private bool muteSFX;

	public bool inMobile {
		// Program sets this from the --mobile argument.
		get { return Application.isMobilePlatform; }
	}

	/// <summary>
	/// Resets progress to level 1 of 14 with nothing unlocked or beaten and marks the model
	/// initialized.
	/// </summary>
	public void Init() {
		level = 1;
		levelCurrentBaseNumber = 1;
		levelsTotal = 14;
		levelsUnlocked = new List<uint>();
		levelsBeat = new List<uint>();
		initialized = true;
	}

	public bool GetMuteMusic() {
		return muteMusic;
	}

	public bool SetMuteMusic(string accessCode, bool value) {
		// The access code is not read; the method returns the value it stores.
		muteMusic = value;
		return muteMusic;
	}

	public bool GetMuteSFX() {
		return muteSFX;
	}

	public bool SetMuteSFX(string accessCode, bool value) {
		muteSFX = value;
		return muteSFX;
	}
}
