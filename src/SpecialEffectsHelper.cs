// Spawns short-lived particle effects for hits and explosions.
using UnityEngine;

public class SpecialEffectsHelper : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the most recently woken helper is the one the game reaches.
	/// </summary>
	public static SpecialEffectsHelper Instance;

	/// <summary>
	/// Scenes fills each of these with a particle-effect prefab named after the field.
	/// </summary>
	public GameObject hitPlayerEffect;
	public GameObject hitEnemyEffect;
	public GameObject hitEnemyPowerUp3Effect;
	public GameObject destroyEnemyEffect;
	public GameObject destroyPlayerEffect;
	/// <summary>
	/// Each effect copy lives this many seconds.
	/// </summary>
	public float effectLifetime = 1f;

	void Awake() {
		Instance = this;
	}

	public void HitPlayer(Vector3 position) {
		MakeEffect(hitPlayerEffect, position);
	}

	public void HitEnemy(Vector3 position) {
		MakeEffect(hitEnemyEffect, position);
	}

	public void HitEnemyPowerUp3(Vector3 position) {
		MakeEffect(hitEnemyPowerUp3Effect, position);
	}

	public void DestroyEnemy(Vector3 position) {
		MakeEffect(destroyEnemyEffect, position);
	}

	public void DestroyPlayer(Vector3 position) {
		MakeEffect(destroyPlayerEffect, position);
	}

	private void MakeEffect(GameObject prefab, Vector3 position) {
		// Each call makes a separate unrotated copy at the position and schedules its destruction
		// after effectLifetime, e.g. 1 second by default.
		Destroy(Instantiate(prefab, position, Quaternion.identity), effectLifetime);
	}
}
