/*
 * Enemy that hands its attack to a child Enemy3Body and ties that body's beam state to stasis. The
 * overridden AddStasis only switches the beams off. Base stasis starts from UpdateEnemy, once the
 * beams are off and both colliders have shrunk back to their starting sizes. RemoveStasis restarts
 * the beams in the horizontal state with a full timer.
 */
using UnityEngine;

class Enemy3 : EnemyScript
{
    Enemy3Body body;

    
	protected override void AwakeEnemy()
    {
		body = GetComponentInChildren<Enemy3Body>();
        // The body stays off until Spawn turns on both it and its object.
        body.enabled = false;
		base.AwakeEnemy();
	}
	
	protected override void Spawn()
    {
		base.Spawn();
		body.enabled = true;
		body.gameObject.SetActive(true);
	}

	protected override void DisableEverything()
    {
        base.DisableEverything();

        body.enabled = false;
        body.gameObject.SetActive(false);
	}

    protected override void outOfCamera()
	{
		// Leaving the camera counts only while the beams are active, and it also switches them
		// off.
		if(body.beamState != Enemy3Body.BeamsState.None)
        {
			body.beamState = Enemy3Body.BeamsState.None;
			base.outOfCamera();
		}
	}

    protected override void UpdateEnemy()
    {
        if (body.beamState == Enemy3Body.BeamsState.None)
        {
            if ((body.weaponColliderHorz.size.x <= body.weaponColliderHorzStartSize.x) &&
                (body.weaponColliderVert.size.y <= body.weaponColliderVertStartSize.y))
            {
                base.AddStasis();
            }
        }
    }

	protected override void AddStasis()
    {
		body.beamState = Enemy3Body.BeamsState.None;
	}
	
	public override void RemoveStasis(Vector3 aStartPosition)
    {
        base.RemoveStasis(aStartPosition);

		body.beamState = Enemy3Body.BeamsState.Horz; // reset the beamstate
        body.switchBeamsTimer = body.switchBeamsTimerStart;
	}

    protected override void SecondAttackInit()
    {
    }
}
