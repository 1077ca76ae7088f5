/*
 * Every ImmersiveMode method here does nothing and returns false, so the initializer's Awake call
 * to AddCurrentActivity has no effect and its result is ignored.
 */
using UnityEngine;

public static class ImmersiveMode {

	#region Public Methods

	public static bool AddCurrentActivity() {
		return false;
	}

	public static bool Clear() {
		return false;
	}

	public static bool ContainsCurrentActivity() {
		return false;
	}

	/// <param name="keyCode">Key code.</param>
	public static bool DeviceHasKey (int keyCode) {
		return false;
	}

	public static bool RemoveCurrentActivity() {
		return false;
	}

	#endregion
}

/// <summary>
/// Calls ImmersiveMode.AddCurrentActivity when the object awakes.
/// </summary>
public class ImmersiveModeInitializer : MonoBehaviour {

	void Awake () {
		ImmersiveMode.AddCurrentActivity ();
	}
}
