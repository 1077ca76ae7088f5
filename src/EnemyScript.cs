/*
 * Abstract base for enemies built on GameEntity. Start disables everything, and Spawn re-enables
 * the enemy once its front renderer reaches the right edge of the view. After spawning, each
 * Update may arm attacking, clamps the enemy vertically, and switches EnemyMovement to
 * SecondAttack near the left edge. Once the enemy is fully past the left edge, it gains 10 hp and
 * goes into stasis by disabling this component. EnemyManager then calls RemoveStasis, which places
 * it beyond the right edge for another pass. Kill drops one Ammino per 10 max hp, and subclasses
 * extend the lifecycle through the virtual hooks.
 */
using System;
using UnityEngine;

abstract class EnemyScript : GameEntity
{
    private bool hasSpawn;
    protected WeaponScript[] weapons;
    protected EnemyMovement moveScript;
    protected WeaponScript.WeaponTypes weaponType;

    private bool attackInitialized;
    protected bool attackReady;

    private Vector3 startPosition;
    private HealthScript health;
    public bool collisionPlayerInstantDeath = false;

    public Transform amminoPrefab;

    [SerializeField]
    private GameObject frontRenderer, rearRenderer;

    /**
     * Energized effect
     */
    private bool energized = false;
    /// <summary>
    /// This is shown only when Spawn finds energized set, which outOfCamera does after an enemy has
    /// crossed the whole screen.
    /// </summary>
    private ParticleSystem energizedEffect;

    /// <summary>
    /// This is a percentage of the view width, measured from the left edge, at which the second
    /// attack begins.
    /// </summary>
    public int secondAttackStartPercentDistance = 5;
    public bool damageFromPlayerCollision = true;
    public int collisionDamageToPlayer = 1;

    protected Animator animator;

    // Use this for initialization
    void Awake()
    {
        // A child named EnergizedEffect is required. Otherwise Find returns null and the
        // .gameObject access throws.
        this.energizedEffect = this.transform.Find("EnergizedEffect").gameObject.GetComponent<ParticleSystem>();

        this.health = GetComponent<HealthScript>();
        this.SelectWeapon();
        this.weapons = GetComponentsInChildren<WeaponScript>();
        this.moveScript = GetComponent<EnemyMovement>();
        // This starts as an offset from the camera. RemoveStasis later replaces it with a world
        // position.
        this.startPosition = this.transform.position - Camera.main.transform.position;
        this.animator = GetComponent<Animator>();

        this.AwakeEnemy();
    }

    protected virtual void AwakeEnemy() { }

    void Start()
    {
        this.DisableEverything();
        this.StartEnemy();
    }

    protected virtual void StartEnemy() { }

    void Update()
    {
        if (!hasSpawn)
        {
            // The right edge of the view is found at this object's depth. The enemy spawns once
            // the left bound of its front renderer reaches that edge.
            float centerZ = (this.transform.position - Camera.main.transform.position).z;
            float rightSide = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, centerZ)).x;
            if (this.frontRenderer.GetComponent<Renderer>().bounds.min.x <= rightSide)
            {
                this.Spawn();
            }
        }
        else if (hasSpawn)
        {
            if (!this.attackInitialized)
            {
                // Int Random.Range(0, 3) yields 0, 1 or 2, so each frame there is a one-in-three
                // chance to start checking weapons, which gives a random delay.
                if (UnityEngine.Random.Range(0, 3) == 0)
                {
                    this.attackInitialized = true;
                }
            }
            else
            {
                this.CheckIfReadyForAttack();
            }

            float zDistance = (this.transform.position - Camera.main.transform.position).z;
            float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, zDistance)).x;
            float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, zDistance)).x;
            float topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, zDistance)).y;
            float downBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, zDistance)).y;

            float distanceRight = rightBorder - leftBorder;
            // For example, a view 20 units wide at 5 percent gives 1, so the second attack starts
            // at x ≤ leftBorder + 1.
            float startAttack = distanceRight * this.secondAttackStartPercentDistance / 100f;

            this.transform.position = new Vector3(
                this.transform.position.x,
                Mathf.Clamp(this.transform.position.y, downBorder, topBorder),
                this.transform.position.z);
            // The state check keeps SecondAttackInit from running again on every frame once the
            // state is set.
            if (this.transform.position.x <= (leftBorder + startAttack) && this.moveScript.state != EnemyMovement.State.SecondAttack)
            {
                this.SecondAttackInitPriv();
            }

            // The rear renderer's right bound being left of the view means the whole enemy has
            // left the screen.
            if (this.rearRenderer.GetComponent<Renderer>().bounds.max.x < leftBorder)
            {
                this.outOfCamera();
            }
        }
                
        this.UpdateEnemy();
    }

    protected virtual void UpdateEnemy() { }

    protected virtual void DisableEverything()
    {
        // Velocity is zeroed so the body does not keep drifting while the mover is off. Collider,
        // mover, weapons and health are disabled until the next Spawn.
        this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

        this.energizedEffect.Stop();
        this.energizedEffect.gameObject.SetActive(false);

        this.hasSpawn = false;
        this.attackInitialized = false;
        this.animator.enabled = false;
        this.GetComponent<Collider2D>().enabled = false;
        this.moveScript.enabled = false;
        foreach (WeaponScript weapon in this.weapons)
        {
            weapon.enabled = false;
        }
        this.health.enabled = false;
    }

    void Reset()
    {
        // Repositions the enemy for a new pass and returns its state to Idle.
        this.currentState = States.Idle;
        Vector3 respawnOrigin = this.startPosition;

        float zDistance = (this.transform.position - Camera.main.transform.position).z;
        float topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, zDistance)).y;
        float downBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, zDistance)).y;
        float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, zDistance)).x;

        // The respawn point is kept at least 5 units past the right edge, then x is randomized
        // within 3 more units and y within the view. With rightBorder 10 and origin x 12, x falls
        // in 15 to 18.
        if (respawnOrigin.x < rightBorder + 5)
        {
            respawnOrigin.x = rightBorder + 5;
        }

        this.transform.position = new Vector3(
            UnityEngine.Random.Range(respawnOrigin.x, respawnOrigin.x + 3),
            UnityEngine.Random.Range(downBorder, topBorder),
            respawnOrigin.z);

        // Going through the setter also restores the original speed.
        this.moveScript.state = EnemyMovement.State.FirstAttack;
    }

    protected virtual void outOfCamera()
    {
        if (this.hasSpawn)
        {
            // maxHP is raised to match, so each escape also raises the Ammino drop in Kill. For
            // example, maxHP 20 becomes 30 and drops 3.
            this.health.hp = this.health.hp + 10;
            this.health.maxHP = Mathf.Max(this.health.maxHP, this.health.hp);
            this.energized = true;
            this.AddStasis();
        }
    }

    public override void DamageEffect(float damage)
    {
        this.StartHitState();
    }

    public override void Kill()
    {
        // The drop count rounds maxHP / 10; maxHP 30 gives 3 pickups. Each one is placed 1 unit
        // deeper on z than the enemy.
        int nAmminos = Mathf.RoundToInt(this.health.maxHP / 10);
        for (int i = 0; i < nAmminos; i++)
        {
            Transform ammino = Instantiate(amminoPrefab);
            ammino.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 1);
        }
        Destroy(this.gameObject);
    }

    protected virtual void AddStasis()
    {
        // Disabling this component stops Update. EnemyManager detects stasis through that same
        // enabled flag.
        this.animator.SetTrigger("Idle");
        this.DisableEverything();
        this.enabled = false;
    }

    public virtual void RemoveStasis(Vector3 aStartPosition)
    {
        this.startPosition = aStartPosition;
        this.Reset();
        this.enabled = true;
    }

    protected virtual void Spawn()
    {
        // There is a one-in-three chance that attacking is armed at spawn. Otherwise Update keeps
        // rolling each frame.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            this.attackInitialized = true;
        }

        this.hasSpawn = true;
        this.animator.enabled = true;
        this.GetComponent<Collider2D>().enabled = true;
        this.moveScript.enabled = true;
        // The weapon type is re-rolled each spawn, and UpdateWeapons then enables only weapons of
        // that type.
        this.SelectWeapon();
        this.UpdateWeapons();
        this.health.enabled = true;
        if (this.energized)
        {
            this.energizedEffect.gameObject.SetActive(true);
            this.energizedEffect.Play();
        }
    }

    protected override void StartHitState()
    {
        this.currentState = States.Hit;
        this.animator.SetTrigger("Hit");
    }

    // Attack

    void CheckIfReadyForAttack()
    {
        // Attack and Hit block a new attack, so one started attack is not retriggered
        // mid-animation.
        if (this.currentState != States.Attack && this.currentState != States.Hit)
        {
            // This local shadows the protected field attackReady, which this method leaves
            // unchanged.
            bool attackReady = false;
            foreach (WeaponScript weapon in this.weapons)
            {
                if (weapon != null && weapon.enabled && weapon.CanAttack)
                {
                    attackReady = true;
                }
            }
            if (attackReady)
            {
                // This only sets the state and animation trigger. Shots are fired later, in Attack
                // via AttackStateComplete.
                this.StartAttackState();
            }
        }
    }

    protected override void StartAttackState()
    {
        this.currentState = States.Attack;
        this.animator.SetTrigger("Attack");
    }

    protected override void AttackStateComplete()
    {
        Attack();
    }

    protected override void Attack()
    {
        foreach (WeaponScript weapon in this.weapons)
        {
            if (weapon != null && weapon.enabled && weapon.CanAttack)
            {
                // Every weapon that can fire shoots, each with its own sound, so two ready weapons
                // give two shots and two sounds.
                weapon.Attack(true, this.GetComponent<Rigidbody2D>());
                SoundEffectsHelper.instance.MakeEnemyShotSound(this.transform.position);
            }
        }
    }
    
    // Second Attack

    void SecondAttackInitPriv()
    {
        this.moveScript.state = EnemyMovement.State.SecondAttack;
        this.SecondAttackInit();
    }

    protected virtual void SecondAttackInit() { }

    // Select Weapon

    protected virtual void SelectWeapon()
    {
        // Int Random.Range(0, 2) yields 0 or 1, giving an even chance of Side or Forward.
        if (UnityEngine.Random.Range(0, 2) > 0)
        {
            weaponType = WeaponScript.WeaponTypes.Side;
        }
        else
        {
            weaponType = WeaponScript.WeaponTypes.Forward;
        }
    }

    protected void UpdateWeapons()
    {
        foreach (WeaponScript weapon in this.weapons)
        {
            // Weapons are enabled only when their type equals weaponType, and all others are
            // disabled.
            if (weapon.weaponType == weaponType)
            {
                weapon.enabled = true;
            }
            else
            {
                weapon.enabled = false;
            }
        }
    }
}
