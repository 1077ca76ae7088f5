// Base class for menu screens.
using UnityEngine;

public abstract class ScreenAbstract : MonoBehaviour {
}
