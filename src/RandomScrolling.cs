/*
 * Places a recycled background piece ahead of the camera at a random spot. On the first call it
 * stores the last piece's offset from the camera. Each call then picks x between camera x plus
 * that offset and camera x plus 1.5 times the offset, and y anywhere within the visible height at
 * the piece's depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomScrolling : ScrollingScript
{
    private Vector3 startDistance;
    private bool distanceSet;

    protected override void PositionChild(Transform aFirstChild, List<Transform> aObjectPart)
    {
        float distance = (aFirstChild.transform.position - Camera.main.transform.position).z;
        float topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distance)).y;
        float bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).y;
        if (!distanceSet) {
            Transform lastChild = aObjectPart.LastOrDefault();
            Vector3 lastPoint = lastChild.transform.position;
            // Captured once and reused, so later pieces keep the spacing of the initial layout
            // rather than the current one.
            startDistance = lastPoint - Camera.main.transform.position;
            distanceSet = true;
        }
        
        // Example: with camera x 0 and a stored offset x of 10, the piece lands between x 10 and
        // 15, and its z stays the same.
        aFirstChild.position = new Vector3(UnityEngine.Random.Range (Camera.main.transform.position.x +  startDistance.x, Camera.main.transform.position.x +  startDistance.x*1.5f), UnityEngine.Random.Range(bottomBorder, topBorder), aFirstChild.position.z);
    }
}
