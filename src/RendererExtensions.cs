// Checks whether a renderer's bounds overlap a camera's view.
using UnityEngine;

public static class RendererExtensions {
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera) {
		// The depth from camera to renderer, e.g. 10 for a sprite at z 0 and the camera at z -10.
		float z = renderer.transform.position.z - camera.transform.position.z;
		Vector3 viewMin = camera.ViewportToWorldPoint(new Vector3(0, 0, z));
		Vector3 viewMax = camera.ViewportToWorldPoint(new Vector3(1, 1, z));
		Bounds bounds = renderer.bounds;
		// With the camera at the origin, size 5 and a 16:9 aspect, the view spans x from about
		// -8.89 to 8.89 and y from -5 to 5; bounds that only touch an edge still count as visible.
		return bounds.max.x >= viewMin.x && bounds.min.x <= viewMax.x
			&& bounds.max.y >= viewMin.y && bounds.min.y <= viewMax.y;
	}
}
