/*
 * Moves a Rigidbody2D at a steady velocity: Update computes speed times direction, component by
 * component, and FixedUpdate writes it to the body. Subclasses can change the setup and the
 * per-frame velocity through the virtual hooks.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour {
	protected Vector2 movement;

	/// <summary>
	/// Direction random
	/// </summary>
	public bool randomDirection;

	/// <summary>
	///Where this Gameobject is move new target
	/// </summary>
	public Vector2 speed = new Vector2(10, 10);
	
	public Vector2 direction = new Vector2(-1, 0);
	
	void Awake() {
		if (randomDirection) {
			float angle = Random.Range(0, Mathf.PI * 2);
			// The random unit vector is added to direction rather than replacing it, so (-1, 0)
			// plus (0, 1) gives (-1, 1).
			direction += new Vector2( Mathf.Sin(angle), Mathf.Cos(angle) );
		}

		AwakeMovement();
	}

	protected virtual void AwakeMovement() {

	}
	
	void Update() {
		SetMovement();
	}

	protected virtual void SetMovement() {
		movement = new Vector2(
			speed.x * direction.x,
			speed.y * direction.y );
	}
	
	void FixedUpdate() {
		//Apply movement to rigidbody
		GetComponent<Rigidbody2D>().velocity = movement;
	}

}
