/*
 * Player shot that resolves shot-on-shot collisions and plays the enemy-hit effect when struck.
 */
using UnityEngine;

public class ShotPlayer : ShotScript 
{
	void OnTriggerEnter2D(Collider2D otherCollider)
    {
		ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript>();
		if (shot != null)
        {
			// Only opposing sides collide, and both shots are told about the hit.
			if (shot.isEnemyShot != isEnemyShot)
            {
				shot.HitEnemyShot(this);
				HitEnemyShot(shot);
			}				
		}
	}

    public override void HitEnemyShot(ShotScript enemyShot)
    {
        SpecialEffectsHelper.Instance.HitEnemy(transform.position);
        base.HitEnemyShot(enemyShot);
    }
}
