// Moves the object towards a target once StartFollow is called.
using UnityEngine;

public class MoveTowards : MonoBehaviour {
	public float speed = 10f;

	private Transform target;

	public void StartFollow(Transform target) {
		this.target = target;
	}

	void Update() {
		if (target != null) {
			transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
		}
	}

	public float Distance() {
		return Vector2.Distance(transform.position, target.position);
	}
}
