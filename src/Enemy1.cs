/*
 * Enemy variant whose second attack fires its animation trigger and shortens every weapon's next
 * cooldown.
 */
using UnityEngine;

class Enemy1 : EnemyScript
{

    protected override void Spawn()
    {
        base.Spawn();
    }

    protected override void SecondAttackInit()
    {
        animator.SetTrigger("Second Attack");
        
        foreach (WeaponScript weapon in weapons)
        {
            // A shooting rate of 0.25 gives a 0.125 s wait.
            weapon.ResetShootCoolDown(weapon.shootingRate * .5f);
        }
        UpdateWeapons();
    }
}
