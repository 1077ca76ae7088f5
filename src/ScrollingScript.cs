/*
 * Moves its object each frame by speed times direction, can drag the main camera along, and can
 * loop its children as an endless background. When looping, children with renderers are kept in a
 * list ordered left to right. Once the left-most has passed left of the camera and is no longer
 * visible, it is moved just past the right-most and sent to the end of the list.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

public class ScrollingScript : MonoBehaviour 
{

	public Vector2 speed = new Vector2(10, 10);
	public  Vector2 direction = new Vector2(-1, 0);
	public  bool isLinkedToCamera = false;
	public  bool isLooping = false;

	List<Transform> backgroundPart;

	void Start() 
    {
		if (isLooping) 
        {
			backgroundPart = new List<Transform> ();
			for (int i = 0; i < transform.childCount; i++) 
            {
				Transform child = transform.GetChild (i);
				if (child.GetComponent<Renderer> () != null) 
					backgroundPart.Add (child);
			}

			backgroundPart = backgroundPart.OrderBy (t => t.position.x).ToList();
		}
	}


	void Update ()
    {
        Vector3 movement = new Vector3(speed.x * direction.x, speed.y * direction.y, 0);

        // Scaling by frame time makes speed per second. The default speed of 10 with direction
        // (-1, 0) moves 10 units left each second.
        movement *= Time.deltaTime;
        transform.Translate(movement);

		if (isLinkedToCamera)
			Camera.main.transform.Translate (movement);


		if (isLooping) 
        {
			Transform firstChild = backgroundPart.FirstOrDefault ();

			if (firstChild != null) 
            {
				if (firstChild.position.x < Camera.main.transform.position.x) 
                {
					if (firstChild.GetComponent<Renderer> ().IsVisibleFrom (Camera.main) == false) 
                    {
						PositionChild (firstChild, backgroundPart);
						backgroundPart.Remove (firstChild);
						backgroundPart.Add (firstChild);
					}
				}
			}
		}
	}

	protected virtual void PositionChild(Transform aFirstChild, List<Transform> aObjectPart) 
    {
		Transform lastChild = aObjectPart.LastOrDefault ();
		Vector3 lastPosition = lastChild.transform.position;
		// The width comes from the last part's renderer bounds, so parts of any width butt
		// together.
		Vector3 lastSize = (lastChild.GetComponent<Renderer> ().bounds.max - lastChild.GetComponent<Renderer> ().bounds.min);
		aFirstChild.position = new Vector3 (lastPosition.x + lastSize.x, aFirstChild.position.y, aFirstChild.position.z);
	}
}
