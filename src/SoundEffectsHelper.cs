// Plays the game's sound effects unless SFX are muted.
using UnityEngine;

public class SoundEffectsHelper : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the helper that woke most recently is the one that plays.
	/// </summary>
	public static SoundEffectsHelper instance;

	/// <summary>
	/// Scenes fills each of these with a clip named after the field.
	/// </summary>
	public AudioClip explosionSound;
	public AudioClip shotHitSound;
	public AudioClip playerShotSound;
	public AudioClip enemyShotSound;
	public AudioClip collectable1Sound;
	public AudioClip collectHealthSound;
	public AudioClip collectHealthEndSound;
	public AudioClip collectableHealthExpiredSound;
	public AudioClip enemyHitPowerUp3Sound;

	/// <summary>
	/// Cached; a change to the Model's SFX setting takes effect only when UpdateSFXMute is called
	/// again.
	/// </summary>
	private bool muteSFX;

	void Awake() {
		instance = this;
		// Reads the saved setting as soon as the helper wakes.
		UpdateSFXMute();
	}

	public void UpdateSFXMute() {
		muteSFX = Model.instance.GetMuteSFX();
	}

	public void MakeExplosionSound(Vector3 position) {
		MakeSound(explosionSound, position);
	}

	public void MakeShotHit(Vector3 position) {
		MakeSound(shotHitSound, position);
	}

	public void MakePlayerShotSound(Vector3 position) {
		MakeSound(playerShotSound, position);
	}

	public void MakeEnemyShotSound(Vector3 position) {
		MakeSound(enemyShotSound, position);
	}

	public void MakeCollectable1Sound(Vector3 position) {
		MakeSound(collectable1Sound, position);
	}

	public void MakeCollectHealthSound(Vector3 position) {
		MakeSound(collectHealthSound, position);
	}

	public void MakeCollectHealthEndSound(Vector3 position) {
		MakeSound(collectHealthEndSound, position);
	}

	public void MakeCollectableHealthExpiredSound(Vector3 position) {
		MakeSound(collectableHealthExpiredSound, position);
	}

	public void MakeEnemyHitPowerUp3Sound(Vector3 position) {
		MakeSound(enemyHitPowerUp3Sound, position);
	}

	/// <summary>
	/// Every Make method goes through this one check, so muting stops every effect sound.
	/// </summary>
	private void MakeSound(AudioClip clip, Vector3 position) {
		if (!muteSFX) {
			AudioSource.PlayClipAtPoint(clip, position);
		}
	}
}
