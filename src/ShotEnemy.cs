/*
 * Enemy shot that plays the player-hit effect before the base shot-collision handling.
 */
using UnityEngine;

public class ShotEnemy : ShotScript
{
    public override void HitEnemyShot(ShotScript enemyShot)
    {
        SpecialEffectsHelper.Instance.HitPlayer(transform.position);
        base.HitEnemyShot(enemyShot);
    }
}
