using UnityEngine;

/// <summary>
/// Weapon script shared by the enemy ships and the player ship.
/// </summary>
public class WeaponScript : MonoBehaviour
{

	public Transform shotPrefab;

    public float shootingRate = 0.25f;
    protected Transform setShotPrefab;
    protected float setShootingRate;

	// The type of weapon this is for this demo
	public enum WeaponTypes
    {
		Forward,
		Side
	};
	public WeaponTypes weaponType = WeaponTypes.Side;

	[HideInInspector]
	public Quaternion rotationDefault;

	protected float shootCooldown;
    public float ShootCooldown { get { return shootCooldown; } set { shootCooldown = value; } }

    private void Awake()
    {
        setShotPrefab = shotPrefab;
        setShootingRate = shootingRate;
        rotationDefault = transform.rotation;
    }

    void Start()
    {
		shootCooldown = 0f;
	}

	void Update ()
    {
		if (shootCooldown > 0)
        {
			shootCooldown -= Time.deltaTime;
		}
	}

    public void resetToDefaults()
    {
        shotPrefab = setShotPrefab;
        shootingRate = setShootingRate;
    }

	/// <summary>
	/// Create a new projectile if possible
	/// </summary>
	public bool Attack (bool isEnemy, Rigidbody2D rigidbody2D)
    {
        bool value = false;
		if (CanAttack)
        {
            value = true;
			shootCooldown = shootingRate;

			// Create a new shot
			Transform shotTransform = CreateShot();

			// Assign position
			shotTransform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1f);

            shotTransform.rotation = transform.rotation;

			// The is enemy property
			ShotScript shot = shotTransform.gameObject.GetComponent<ShotScript>();
			if (shot != null)
            {
				shot.isEnemyShot = isEnemy;
			}

            // Move the shot
            MoveScript move = shotTransform.gameObject.GetComponent<MoveScript>();
            if (move != null)
            {
                move.direction = this.transform.right;

                // Add the shooter's velocity to the shot speed
                setShotSpeed(move, rigidbody2D);
            }
		}

        return value;
	}

    // Create the weapon shot
    protected virtual Transform CreateShot()
    {
        Transform shotTransform = Instantiate(shotPrefab);

        return shotTransform;
    }

    // Set weapon shot speed
    protected virtual void setShotSpeed(MoveScript move, Rigidbody2D rigidbody2D)
    {
        Vector2 velocity = move.speed + rigidbody2D.velocity;

        move.speed.x = Mathf.Max(move.speed.x, velocity.x);
        move.speed.y = Mathf.Max(move.speed.y, velocity.y);
    }

    public void ResetShootCoolDown(float value = 0f)
    {
        if (value == 0f) 
        {
            value = shootingRate;
        }
        
        shootCooldown = value;
    }

	//Is the weapon ready to create a new projectile?
	public bool CanAttack
    {
		get
        {
			return shootCooldown <= 0f;
		}
	}
}
