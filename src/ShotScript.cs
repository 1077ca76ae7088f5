// Base for shots: which side fired it and how much damage it does.
using UnityEngine;

public class ShotScript : MonoBehaviour {
	public bool isEnemyShot;
	public int damage = 1;

	public virtual void HitTarget() {
		Destroy(gameObject);
	}

	public virtual void HitEnemyShot(ShotScript enemyShot) {
		Destroy(gameObject);
	}
}
