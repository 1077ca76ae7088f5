/*
 * Base for game objects with a simple state machine: StartAttackState and StartHitState set the
 * state, and the matching CompleteEvent methods reset it to Idle before calling their overridable
 * hook. HealthScript calls DamageEffect on every hit and Kill on death; the default Kill destroys
 * the object.
 */
using UnityEngine;

abstract class GameEntity : MonoBehaviour {

	protected enum States {
		Idle,
		Attack,
		Hit
	}

	protected States currentState;

	protected virtual void Attack() {

	}

	protected virtual void StartAttackState() {
		currentState = States.Attack;
	}

	protected void AttackStateCompleteEvent() {
		currentState = States.Idle;
		AttackStateComplete();
	}

	protected virtual void AttackStateComplete() {

	}

	/// <summary>
	/// Player needs to be subscribed to this event to update model hp.
	/// sender = null
	/// </summary>
	/// <param name="damage">Damage.</param>
	public virtual void DamageEffect(float damage) {
		
	}

	protected virtual void StartHitState() {
		currentState = States.Hit;
	}

	protected void HitStateCompleteEvent() {
		currentState = States.Idle;
		HitStateComplete();
	}

	protected virtual void HitStateComplete() {
		
	}

	public virtual void Kill() {
		Destroy(gameObject);
	}

}
