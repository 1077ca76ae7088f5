// The player's shield: charges add power, which drains over time.
using UnityEngine;

public class BubbleShield : MonoBehaviour {
	/// <summary>
	/// With these defaults one charge of 100 drains in 10 seconds.
	/// </summary>
	public float chargePower = 100f;
	public float drainPerSecond = 10f;

	private float power;
	private int lastPower;
	private bool powerOut;

	public event System.EventHandler PowerUpdateEvent;
	public event System.EventHandler PowerOutEvent;

	public int Power {
		// Rounds up, so 0.2 left still reports 1, and Power is 0 only once power has been clamped
		// to exactly 0.
		get { return (int)System.Math.Ceiling(power); }
	}

	public void addCharge() {
		power += chargePower;
		CheckPower();
	}

	void Update() {
		// Clamped at 0 so a long frame cannot drive power below zero.
		power = System.Math.Max(0f, power - drainPerSecond * Time.deltaTime);
		CheckPower();
	}

	private void CheckPower() {
		// Raised only when the rounded value changes, not on every frame of drain.
		if (Power != lastPower) {
			lastPower = Power;
			if (PowerUpdateEvent != null) {
				PowerUpdateEvent(this, System.EventArgs.Empty);
			}
		}
		// The shield starts at 0, so unless addCharge runs before the first Update, PowerOutEvent
		// fires on that Update; the flag lets it fire at most once per shield.
		if (Power == 0 && !powerOut) {
			powerOut = true;
			if (PowerOutEvent != null) {
				PowerOutEvent(this, System.EventArgs.Empty);
			}
		}
	}

	public void Kill() {
		Destroy(gameObject);
	}
}
