/*
 * Enemy that keeps its forward weapon and its eye turned toward the player every frame, and only
 * ever uses the forward weapon type. StartEnemy looks up the player, the weapon and the eye once,
 * and UpdateEnemy reuses them.
 */
using UnityEngine;

using Game;

class Enemy2 : EnemyScript
{
    private GameObject player = null;
    private GameObject weapon = null;
    private GameObject eye = null;

    protected override void StartEnemy()
    {
        player = ModelGame.instance.playerGameObj;
        weapon = transform.Find("ForwardWeaponObject").gameObject;
        eye = transform.Find("Eye").gameObject;
    }

    protected override void UpdateEnemy()
    {
        base.UpdateEnemy();

        if (player != null)
        {
            // Rotate the weapon towards the player
            Vector3 target = player.transform.position - weapon.transform.position;
            // Atan2 of the offset gives the heading in degrees, which is then applied as a
            // rotation about the z axis. A player straight above the weapon gives 90.
            float angle = (Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg);
            weapon.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

            target = player.transform.position - eye.transform.position;
            angle = (Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg);
            eye.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }

    protected override void SelectWeapon()
    {
        weaponType = WeaponScript.WeaponTypes.Forward;
    }

    protected override void SecondAttackInit()
    {
        weaponType = WeaponScript.WeaponTypes.Forward;
        UpdateWeapons();
    }
}
