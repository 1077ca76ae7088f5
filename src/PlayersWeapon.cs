/*
 * Builds the player's shots according to the activePowerUps list that PlayerScript shares. Third
 * swaps the shot prefab, and First attaches an effect, speeds shots by 1.25 and sets the shooting
 * rate to 0.25 with the cooldown cleared. An empty list restores the saved rate and prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayersWeapon : WeaponScript
{
    public Transform shotPrefabPowerUp3;
    public GameObject powerUp1ShotEffectPrefab;

    [HideInInspector]
    public List<PowerUp.PowerUpType> activePowerUps = new List<PowerUp.PowerUpType>();

    protected override Transform CreateShot()
    {
        Transform shotTransform;
        if (activePowerUps.IndexOf(PowerUp.PowerUpType.Third) >= 0)
        {
            shotTransform = Instantiate(this.shotPrefabPowerUp3);
        }
        else
        {
            shotTransform = Instantiate(shotPrefab);
        }

        if (activePowerUps.IndexOf(PowerUp.PowerUpType.First) >= 0)
        {
            GameObject powerUp1ShotEffect = Instantiate(this.powerUp1ShotEffectPrefab);
            powerUp1ShotEffect.transform.parent = shotTransform.gameObject.transform;
            powerUp1ShotEffect.transform.localRotation = Quaternion.identity;
            // The effect is parented to the shot at a fixed local offset, so it moves with it.
            powerUp1ShotEffect.transform.localPosition = new Vector3(0.1f, -0.18f, 0f);
        }
        return shotTransform;
    }

    protected override void setShotSpeed(MoveScript move, Rigidbody2D rigidbody2D)
    {
        Vector2 absSpeed;

        if (activePowerUps.IndexOf(PowerUp.PowerUpType.First) >= 0)
        {
            move.speed *= 1.25f;
        }

        // The shooter's velocity is added, but a component only ever increases. Speed (10, 0) with
        // velocity (3, -2) gives (13, 0), because y keeps 0 over -2.
        absSpeed = (move.speed + rigidbody2D.velocity);
        move.speed.x = Mathf.Max(move.speed.x, absSpeed.x);
        move.speed.y = Mathf.Max(move.speed.y, absSpeed.y);
    }

    public void SetUpPowerUp()
    {
        if (activePowerUps.IndexOf(PowerUp.PowerUpType.First) >= 0)
        {
            shootingRate = .25f;
            shootCooldown = 0f;
        }

        // When the list is not empty but lacks First, the rate and prefab stay as they are.
        if (activePowerUps.Count == 0)
        {
            this.shootingRate = this.setShootingRate;
            this.shotPrefab = this.setShotPrefab;
        }
    }
}
