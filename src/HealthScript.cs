/*
 * Keeps a ship's hit points and applies damage from opposite-side shots that enter its trigger.
 * Each hit plays hit effects and a sound, subtracts damage unless invincible, tells the
 * GameEntity, and at zero plays explosion effects and calls the entity's Kill. Every health change
 * raises AddedHealth or RemovedHealth, and each of those is always followed by UpdatedHealth, so
 * listeners of UpdatedHealth see both gains and losses.
 */
using UnityEngine;


public class HealthScript : MonoBehaviour {
	
	/// <summary>
	/// Ship Hp
	/// </summary>
	public int hp = 1;
	
	public bool isEnemy = true;

	//public variables to access from other scripts
	//how to call them: unitName.maxHP;
	[HideInInspector]
	public int maxHP;
	[HideInInspector] 
	public bool invincible;

	public event System.EventHandler AddedHealth;

	public event System.EventHandler RemovedHealth;

	public event System.EventHandler UpdatedHealth;

	private GameEntity entity;
	
	void Awake() {
		//sets max Hit point of ship
		maxHP = hp;
		entity = gameObject.GetComponent<GameEntity>();
	}

	void Start() {
		entity = gameObject.GetComponent<GameEntity> ();
	}

	/// <summary>
	/// Adds health.
	/// </summary>
	/// <returns>The health.</returns>
	/// <param name="addedAmount">Added amount.</param>
	public int AddHealth(uint addedAmount) {
		// There is no cap at maxHP, so Percent can go above 1 after healing.
		hp += (int)addedAmount;
		OnAddedHealth(System.EventArgs.Empty);
		return hp;
	}

	public int Damage(int damageCount) {
		// While invincible the hit still triggers DamageEffect and the death check, but hp does
		// not drop.
		if (!invincible) {
			hp -= damageCount;
		}

		entity.DamageEffect (damageCount);

		//if hitpoint 0 or less, call explosion and destory this object
		if (hp <= 0) {
			// Overkill is clamped: hp 3 hit for 5 gives -2, stored as 0, then the explosion and
			// Kill run.
			hp = 0;

			if (isEnemy) {
				SpecialEffectsHelper.Instance.DestroyEnemy(gameObject.transform.position);
			} else {
				SpecialEffectsHelper.Instance.DestroyPlayer(gameObject.transform.position);
			}

			SoundEffectsHelper.instance.MakeExplosionSound(gameObject.transform.position);
			//Destroy current gameobject
			entity.Kill();
		}
		// RemovedHealth fires even on a zero-damage hit and after Kill on the same call.
		OnRemovedHealth(System.EventArgs.Empty);
		return hp;
	}

	/// <summary>
	/// Kill this instance.
	/// </summary>
	public void Kill() {
		// Deals exactly the remaining hp so the normal death path with effects and sound runs.
		Damage(hp);
	}
	
	/// <summary>
	/// Applies damage when collision occurs
	/// </summary>
	/// <param name="otherCollider">Other collider.</param>
	void OnTriggerEnter2D(Collider2D otherCollider) {
		//get shot from other object
		ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript>();
		
		if (shot != null) {
			// Only shots from the other side count: an enemy shot can hurt the player, a player
			// shot can hurt an enemy.
			if (shot.isEnemyShot != isEnemy) {
				if (isEnemy) {
					SpecialEffectsHelper.Instance.HitEnemy(shot.transform.position);
				} else {
					SpecialEffectsHelper.Instance.HitPlayer(shot.transform.position);
				}

				SoundEffectsHelper.instance.MakeShotHit(shot.transform.position);
				//check which to apply damage to
				Damage(shot.damage);
				//Destroy current gameobject
				shot.HitTarget();
			}
		}
	}

	public float Percent {
		get {
			// Example: hp 2 with maxHP 4 gives 0.5.
			return (float)hp / maxHP;
		}
	}

	/// <param name="e">Event Argg</param>
	private void OnAddedHealth(System.EventArgs e) {
		System.EventHandler handler = AddedHealth;
		if(handler != null) {
			handler(this, e);
		}
		OnUpdatedHealth (System.EventArgs.Empty);
	}
	/// <summary>
	/// Updates the views.
	/// </summary>
	/// <param name="e">E.</param>
	private void OnRemovedHealth(System.EventArgs e) {
		System.EventHandler handler = RemovedHealth;
		if(handler != null) {
			handler(this, e);
		}
		OnUpdatedHealth (System.EventArgs.Empty);
	}

	private void OnUpdatedHealth(System.EventArgs e) {
		System.EventHandler handler = UpdatedHealth;
		if(handler != null) {
			handler(this, e);
		}
	}
}
