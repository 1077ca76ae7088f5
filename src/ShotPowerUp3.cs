/*
 * Player power-up shot that bursts into three shots when it hits a target or an opposing shot, and
 * plays its hit effect and sound. It is destroyed on a target hit, and passes a shot hit on to the
 * base handling.
 */
using UnityEngine;

public class ShotPowerUp3 : ShotPlayer
{
	public Transform shotPrefab;


	public override void HitTarget()
	{
		FireShots ();
		Object.Destroy(gameObject);
	}

	public override void HitEnemyShot(ShotScript enemyShot)
	{
		FireShots ();
		base.HitEnemyShot(enemyShot);
	}

	private void FireShots()
	{
		SpecialEffectsHelper.Instance.HitEnemyPowerUp3(transform.position);
		SoundEffectsHelper.instance.MakeEnemyHitPowerUp3Sound(transform.position);

		float startAngle = Random.Range(0,360);
		int numberOfShots = 3;

		// Integer division gives 120 degrees. With a random start of 30, the shots head at 30, 150
		// and 270.
		float angleBetweenShots = 360/numberOfShots;
		// Now send shots out in a circle around parent
		for(int i = 0; i < numberOfShots; i++)
        {
			Transform shotTransform = Instantiate(shotPrefab, this.transform.position, Quaternion.identity) as Transform;
			shotTransform.position = transform.position;
			shotTransform.rotation = this.transform.rotation;

			float angle = startAngle + angleBetweenShots * i;

			// Make child shot bullet face a different direction
			shotTransform.Rotate(0,0,angle);

			ShotScript shot = shotTransform.gameObject.GetComponent<ShotScript>();
			if (shot != null)
            {
				// Child shots inherit this shot's side, so they hit the same opponents.
				shot.isEnemyShot = isEnemyShot;
			}

			MoveScript move = shotTransform.gameObject.GetComponent<MoveScript>();
			if (move != null)
            {
				move.direction = shotTransform.right; // towards this shots new direction
			}
		}
	}

}
