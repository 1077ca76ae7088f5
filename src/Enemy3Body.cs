/*
 * Drives two sweeping beams for the enemy. Each physics step counts down a timer that swaps
 * between horizontal and vertical beams. It slides four target bodies toward the screen edges or
 * back to the enemy, then stretches two box colliders to span each pair of targets. The None state
 * stops the swapping and pulls all targets back in, which lets the owning enemy tell when the
 * colliders have returned to their starting sizes. Enabling and disabling the component starts and
 * stops its AudioSource.
 */
using UnityEngine;

public class Enemy3Body : MonoBehaviour
{
    public GameObject beamTargetLeft;
    public GameObject beamTargetRight;
    public GameObject beamTargetTop;
    public GameObject beamTargetBottom;

    public BoxCollider2D weaponColliderVert;
    public BoxCollider2D weaponColliderHorz;

    public float switchBeamsTimer;
    /// <summary>
    /// Seconds between beam swaps. Start and each swap reload the timer from this value.
    /// </summary>
    public int switchBeamsTimerStart = 6;

    /// <summary>
    /// Captured in Start. The owner compares against these to tell when the beams are fully
    /// retracted.
    /// </summary>
    public Vector2 weaponColliderVertStartSize;
    public Vector2 weaponColliderHorzStartSize;

    public enum BeamsState {Horz, Vert, None}
    public BeamsState beamState = BeamsState.Horz;



	// Use this for initialization
	void Start ()
    {
		weaponColliderVertStartSize = weaponColliderVert.size;
		weaponColliderHorzStartSize = weaponColliderHorz.size;
		
		switchBeamsTimer = switchBeamsTimerStart;
	}

	void OnDestroy()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

	void OnEnable()
    {
		GetComponent<AudioSource>().Play();
	}

	void OnDisable()
    {
		GetComponent<AudioSource>().Stop();
	}

	//Fixed update is called 50 times/second
	void FixedUpdate ()
    {
		// Inside FixedUpdate, Time.deltaTime reports the fixed step, so the countdown runs in
		// seconds.
		switchBeamsTimer -= Time.deltaTime;
		if (switchBeamsTimer < 0f && beamState != BeamsState.None)
        {
			// alternate beams
			switch(beamState)
			{
			case BeamsState.Horz:
				beamState = BeamsState.Vert;
				break;
			case BeamsState.Vert:
				beamState = BeamsState.Horz;
				break;
			}

            switchBeamsTimer = switchBeamsTimerStart; // add to local count / reset counter
		}

		// Viewport corners projected at the body's depth give the visible world edges used as beam
		// endpoints.
		float distanceToCam = (this.transform.position - Camera.main.transform.position).z;
		float minX = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distanceToCam)).x;
		float maxX = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distanceToCam)).x;
		
		float maxY = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distanceToCam)).y;
		float minY = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distanceToCam)).y;
		
		Vector3 desiredTargetPosition = beamTargetLeft.transform.position;
		if (beamState == BeamsState.Horz)
		{
			desiredTargetPosition.x = minX;
		}
		else
		{
			desiredTargetPosition.x = transform.position.x;
		}
		// Each target moves at most 0.2 units per physics step, so beams extend and retract
		// gradually. At the default 0.02 s step that is 10 units per second.
		Vector3 newTargetPosition = Vector3.MoveTowards(beamTargetLeft.transform.position, desiredTargetPosition, 0.2f);
		beamTargetLeft.GetComponent<Rigidbody>().MovePosition(newTargetPosition);
		
		desiredTargetPosition = beamTargetRight.transform.position;
		if (beamState == BeamsState.Horz)
		{
			desiredTargetPosition.x = maxX;
		}
		else
		{
			desiredTargetPosition.x = transform.position.x;
		}
		newTargetPosition = Vector3.MoveTowards(beamTargetRight.transform.position, desiredTargetPosition, 0.2f);
		beamTargetRight.GetComponent<Rigidbody>().MovePosition(newTargetPosition);
		
		
		desiredTargetPosition = beamTargetTop.transform.position;
		if (beamState == BeamsState.Vert)
		{
			desiredTargetPosition.y = maxY;
		}
		else
		{
			desiredTargetPosition.y = transform.position.y;
		}
		newTargetPosition = Vector3.MoveTowards(beamTargetTop.transform.position, desiredTargetPosition, 0.2f);
		beamTargetTop.GetComponent<Rigidbody>().MovePosition(newTargetPosition);
		
		desiredTargetPosition = beamTargetBottom.transform.position;
		if (beamState == BeamsState.Vert)
		{
			desiredTargetPosition.y = minY;
		}
		else
		{
			desiredTargetPosition.y = transform.position.y;
		}
		newTargetPosition = Vector3.MoveTowards(beamTargetBottom.transform.position, desiredTargetPosition, 0.2f);
		beamTargetBottom.GetComponent<Rigidbody>().MovePosition(newTargetPosition);
		
		
		float horzDistance = Vector2.Distance(beamTargetLeft.transform.position, beamTargetRight.transform.position);
		// The collider is centred halfway from the left target. With the left target at x -8 and
		// the right at 8, the distance is 16, so the centre is 0 and the width is 16.
		weaponColliderHorz.gameObject.transform.position = new Vector2(beamTargetLeft.transform.position.x + horzDistance * .5f, weaponColliderHorz.gameObject.transform.position.y);
		weaponColliderHorz.size = new Vector2(horzDistance, weaponColliderHorz.size.y);
		
		float vertDistance = Vector2.Distance(beamTargetTop.transform.position, beamTargetBottom.transform.position);
		// The vertical collider is centred by measuring half the span down from the top target.
		weaponColliderVert.gameObject.transform.position = new Vector2(weaponColliderVert.gameObject.transform.position.x, beamTargetTop.transform.position.y - vertDistance * .5f);
		weaponColliderVert.size = new Vector2(weaponColliderVert.size.x, vertDistance);
	}

}
