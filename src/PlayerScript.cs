/*
 * Drives the player entity. Update turns tilt (on mobile) or axis input into movement, fires
 * weapons, and clamps the position to the view. FixedUpdate applies movement as Rigidbody
 * velocity. Each shot spends one unit from every ammo power-up in AmmoManager. Trigger pickups add
 * health, while power-ups add ammo and glow effects and Amminos beyond max health create or charge
 * a bubble shield that sets invincible. activePowerUps is handed by reference to every
 * PlayersWeapon through SetUpPowerUp. Damage either removes the shield or strips all power-ups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;

class PlayerScript : GameEntity
{
    private Vector2 speed = new Vector2(15, 15);

    private float sensH = 15f;
    private float sensV = 15f;
    private float smooth = .1f;
    private Vector3 zeroAc;
    private Vector3 curAc;

    private Vector2 movement;

    private HealthScript playerHealth;
    private PlayersWeapon[] weapons;

    public Transform BubbleShieldPrefab;
    private BubbleShield bubbleShield;

    List<PowerUp.PowerUpType> activePowerUps = new List<PowerUp.PowerUpType>();

    Game.ModelGame model;
    Game.ControllerGame controllerGame;

    Animator animator;

    void Awake()
    {
        this.model = Game.ModelGame.instance;
        this.weapons = GetComponentsInChildren<PlayersWeapon>();
        this.playerHealth = GetComponent<HealthScript>();
        this.animator = GetComponent<Animator>();

        // The chained assignment seeds both the model's current and max health from the
        // HealthScript's starting hp.
        this.model.PlayersHealth = model.playersMaxHealth = playerHealth.hp;
        this.controllerGame = Game.ControllerGame.Instance;
    }

    void Start()
    {
        this.SetUpPowerUp();

        if (Model.instance.inMobile)
        {
            speed = new Vector2(15, 15);
            // The tilt held at start becomes the zero point, so later input is measured relative
            // to it.
            ResetAxes();
        }
    }

    // Update is called once per frame
    void Update()
    {
        float inputX = 0, inputY = 0;
        
        if (Model.instance.inMobile)
        {
            // The reading is smoothed toward the calibrated tilt. At 60 fps, t is 0.0167 / 0.1,
            // about 0.17 per frame, and Lerp clamps t to 1. A tilt of 0.05 times 15 gives 0.75,
            // and about 0.067 or more saturates at 1.
            curAc = Vector3.Lerp(curAc, Input.acceleration - zeroAc, Time.deltaTime / this.smooth);
            inputX = Mathf.Clamp(curAc.x * sensH, -1f, 1f);
            inputY = Mathf.Clamp(curAc.y * sensV, -1f, 1f);
        }
        else
        {
            inputX = Input.GetAxis("Horizontal");
            inputY = Input.GetAxis("Vertical");
        }
        movement = new Vector2(
          speed.x * inputX,
          speed.y * inputY);
        
        // No shots are fired while the pointer is over a UI element.
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            bool shoot = Input.GetButtonDown("Fire1");
            shoot |= Input.GetButtonDown("Fire2");

            // With the First power-up active, holding the button fires continuously instead of
            // needing a fresh press.
            if (activePowerUps.IndexOf(PowerUp.PowerUpType.First) >= 0)
            {
                shoot = Input.GetButton("Fire1");
                shoot |= Input.GetButton("Fire2");
            }

            if (shoot)
            {
                bool shotLaunched = false;

                foreach (WeaponScript weapon in this.weapons)
                {
                    if (weapon != null && weapon.enabled && weapon.CanAttack)
                    {
                        weapon.Attack(false, this.GetComponent<Rigidbody2D>());
                        shotLaunched = true;
                    }
                }

                if (shotLaunched)
                {
                    // Backwards, so that removing a spent ammo moves none that is still to fire.
                    for (uint i = controllerGame.AmmoManager.AmmoCount; i-- > 0; )
                    {
                        // Every ammo power-up spends one unit when any weapon fired, and those at
                        // zero or below are removed and the weapons reconfigured.
                        PowerUpAmmo powerUp = controllerGame.AmmoManager.GetAmmoByPosition(i);
                        powerUp.Fire(1);
                        if (powerUp.Ammo <= 0)
                        {
                            this.RemovePowerUp(powerUp);
                            this.SetUpPowerUp();
                        }
                    }
                    SoundEffectsHelper.instance.MakePlayerShotSound(this.transform.position);
                }
            }
        }

        float centerZ = (this.transform.position - Camera.main.transform.position).z;
        float leftSide = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, centerZ)).x;
        float rightSide = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, centerZ)).x;
        float topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, centerZ)).y;
        float downBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, centerZ)).y;
        // Keeps the player inside the camera view, measured at the player's depth.
        this.transform.position = new Vector3(
            Mathf.Clamp(this.transform.position.x, leftSide, rightSide),
            Mathf.Clamp(this.transform.position.y, downBorder, topBorder),
            this.transform.position.z
            );

    }

    void FixedUpdate()
    {
        // Velocity is applied in the physics step from the value Update computed.
        GetComponent<Rigidbody2D>().velocity = movement;
    }

    void OnDestroy()
    {
        this.controllerGame = null;
        Game.ModelGame.instance.PlayerDestroyed();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Check if collide with the enemy
        EnemyScript onCollidedEnemy = collider.gameObject.GetComponentInParent<EnemyScript>();
        // Touching an instant-death enemy kills the player outright, with no damage step.
        if (onCollidedEnemy != null && onCollidedEnemy.collisionPlayerInstantDeath)
        {
            this.playerHealth.Kill();
        }

        bool isLooted = false;

        // Check for powerUp
        PowerUp powerUp = collider.gameObject.GetComponentInParent<PowerUp>();
        if (powerUp != null)
        {
            SoundEffectsHelper.instance.MakeCollectable1Sound(this.transform.position);
            this.playerHealth.AddHealth(powerUp.hp);
            isLooted = true;

            // The position is read before AddAmmo, so a negative value means this type was not yet
            // held. Only then is the type listed, subscribed to and given a glow. A repeat pickup
            // goes only through AddAmmo.
            int powerUpPosition = controllerGame.AmmoManager.GetAmmoPositionByType(powerUp.type);
            PowerUpAmmo ammo = powerUp.getAmmo();
            controllerGame.AmmoManager.AddAmmo(ammo);

            if (powerUpPosition < 0)
            {
                this.activePowerUps.Add(powerUp.type);
                ammo.ActiveToggledEvent += new System.EventHandler(this.AmmoActiveToggledHandler);

                ParticleSystem ps;
                ps = UnityEngine.Object.Instantiate(powerUp.playerGlow, new Vector3(0, 0, 0), Quaternion.identity) as ParticleSystem;
                ammo.PowerUpGlowInstance = ps;
                ps.transform.parent = this.gameObject.transform;
                ps.transform.localRotation = Quaternion.identity;
                // The glow is parented to the player at a small local offset, and
                // AmmoActiveToggledHandler plays or stops it.
                ps.transform.localPosition = new Vector3(-.2f, 0f, 0.01f);
                this.SetUpPowerUp();
            }
            
            UnityEngine.Object.Destroy(powerUp.gameObject);
        }

        // Check for Ammino
        Ammino collidedAmmino = collider.gameObject.GetComponentInParent<Ammino>();
        // The collected check stops an Ammino that is already flying to the player from being
        // counted again.
        if (collidedAmmino != null && !collidedAmmino.collected)
        {
            this.playerHealth.AddHealth(collidedAmmino.hp);
            isLooted = true;
            collidedAmmino.Collected(this.gameObject);
            // This relies on hp still holding the excess above maxHP; the clamp below runs
            // afterwards.
            if (this.playerHealth.hp > this.playerHealth.maxHP)
            {
                if (!bubbleShield)
                {
                    // A new shield makes the player invincible, and its events keep the model's
                    // shield power in sync until it runs out.
                    playerHealth.invincible = true;

                    Transform shield = Instantiate(this.BubbleShieldPrefab);
                    bubbleShield = shield.gameObject.GetComponent<BubbleShield>();
                    this.bubbleShield.addCharge();
                    
                    bubbleShield.gameObject.transform.parent = this.transform;
                    bubbleShield.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                    bubbleShield.PowerOutEvent += new System.EventHandler(this.BubbleShieldPowerOutHandler);
                    bubbleShield.PowerUpdateEvent += new System.EventHandler(this.BubbleShieldPowerUpdateHandler);

                    Game.ModelGame.instance.PlayersShieldPower = this.bubbleShield.Power;
                }
                else
                {
                    this.bubbleShield.addCharge();
                }
            }
        }

        if (isLooted)
        { 
            // Health is clamped to the model's max set in Awake. With a max of 5 and hp reaching
            // 6, a shield is made or charged and hp returns to 5.
            this.playerHealth.hp = Mathf.Clamp(this.playerHealth.hp, 0, (int)Game.ModelGame.instance.playersMaxHealth);
        }

        Game.ModelGame.instance.PlayersHealth = this.playerHealth.hp;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // Unity calls this every physics step while the bodies touch, so damage repeats each step.
        bool damagePlayer = false;

        EnemyScript enemy = collision.gameObject.GetComponent<EnemyScript>();
        if (enemy != null)
        {
            if (enemy.damageFromPlayerCollision)
            {
                var health = enemy.GetComponent<HealthScript>();
                if (health != null)
                {
                    // An enemy flagged damageFromPlayerCollision is dealt damage equal to its
                    // whole current hp.
                    health.Damage(health.hp);
                }
            }

            if (enemy.collisionPlayerInstantDeath)
            {
                playerHealth.Kill();
            }
            else
            {
                damagePlayer = true;
            }
        }

        if (damagePlayer)
        {
            // The value returned by Damage becomes the displayed health.
            Game.ModelGame.instance.PlayersHealth = playerHealth.Damage(enemy.collisionDamageToPlayer);
        }
    }

    void BubbleShieldPowerOutHandler(object sender, EventArgs e)
    {
        KillBubbleShield();
    }

    void BubbleShieldPowerUpdateHandler(object sender, EventArgs e)
    {
        Game.ModelGame.instance.PlayersShieldPower = this.bubbleShield.Power;
    }

    void KillBubbleShield()
    {
        if (bubbleShield)
        {
            // The handlers are detached before Kill, and the model's shield power is zeroed.
            bubbleShield.PowerOutEvent -= new System.EventHandler(BubbleShieldPowerOutHandler);
            bubbleShield.PowerUpdateEvent -= new System.EventHandler(BubbleShieldPowerUpdateHandler);
            playerHealth.invincible = false;
            Game.ModelGame.instance.PlayersShieldPower = 0;
            bubbleShield.Kill();
            bubbleShield = null;
        }
    }

    public void ResetAxes()
    {
        zeroAc = Input.acceleration;
        curAc = Vector3.zero;
    }

    /// <summary>
    /// While invincible, a hit only removes the shield. Otherwise every power-up is removed, the
    /// weapons are reset, and the hit animation plays.
    /// </summary>
    public override void DamageEffect(float damage)
    {
        if (this.playerHealth.invincible)
        {
            this.KillBubbleShield();
        }
        else
        {
            if (this.controllerGame.AmmoManager.AmmoCount > 0)
            {
                // Always taking position 0 depends on RemoveAmmo shrinking AmmoCount, so the loop
                // ends when the manager is empty.
                while (this.controllerGame.AmmoManager.AmmoCount > 0)
                {
                    this.RemovePowerUp(this.controllerGame.AmmoManager.GetAmmoByPosition(0));
                }
                this.controllerGame.AmmoManager.ClearAmmos();
                this.activePowerUps.Clear();
                this.SetUpPowerUp();
            }

            this.StartHitState();
        }

        Game.ModelGame.instance.PlayersHealth = this.playerHealth.hp;
    }

    public override void Kill()
    {
        Game.ModelGame.instance.PlayersHealth = 0;
        base.Kill();
    }

    private void RemovePowerUp(PowerUpAmmo ammo)
    {
        Debug.Log("RemovePowerUp -> ammo.Type = " + ammo.Type);
        // This undoes what the first pickup of a type set up. List.Remove drops the first matching
        // type entry.
        ammo.ActiveToggledEvent -= new System.EventHandler(this.AmmoActiveToggledHandler);
        this.activePowerUps.Remove(ammo.Type);
        this.controllerGame.AmmoManager.RemoveAmmo(ammo);
        ammo.dispose();
    }

    private void AmmoActiveToggledHandler(object sender, System.EventArgs e)
    {
        // The sender must be a PowerUpAmmo, or this cast throws InvalidCastException.
        PowerUpAmmo ammo = (PowerUpAmmo)sender;
        // The position checks stop a type from being listed twice or removed when it is absent.
        int position = this.activePowerUps.IndexOf(ammo.Type);
        if (ammo.Active)
        {
            ammo.PowerUpGlowInstance.Play();
            if (position < 0)
            {
                this.activePowerUps.Add(ammo.Type);
            }
        }
        else
        {
            ammo.PowerUpGlowInstance.Stop();
            if (position >= 0)
            {
                this.activePowerUps.Remove(ammo.Type);
            }
        }
        this.SetUpPowerUp();
    }

    /**
     * First - increaseShootingRate
     * Second - SideWeapon
     * Third - Multiline
     */
    private void SetUpPowerUp()
    {
        // Second enables every weapon. Without it, every weapon except the object named
        // ForwardWeaponObject is disabled. Each weapon then receives the list and reconfigures
        // itself.
        bool isWeaponEnable = false;
        
        if (activePowerUps.IndexOf(PowerUp.PowerUpType.Second) >= 0)
        {
            isWeaponEnable = true;
            foreach (PlayersWeapon weapon in this.weapons)
            {
                weapon.enabled = true;
            }
        }

        if (activePowerUps.Count == 0 || !isWeaponEnable)
        {
            foreach (PlayersWeapon weapon in this.weapons)
            {
                if (weapon.gameObject.name != "ForwardWeaponObject")
                {
                    weapon.enabled = false;
                }
            }
        }

        foreach (PlayersWeapon weapon in this.weapons)
        {
            // The same List instance is shared, so later changes here reach the weapons even
            // before they reconfigure.
            weapon.activePowerUps = activePowerUps;
            weapon.SetUpPowerUp();
        }
    }

    protected override void StartHitState()
    {
        this.currentState = States.Hit;
        this.animator.SetTrigger("Hit");
    }
}
