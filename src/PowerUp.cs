// A collectable power-up: gives health and ammo of its type.
using UnityEngine;

public class PowerUp : MonoBehaviour {
	public enum PowerUpType { First, Second, Third }

	public PowerUpType type;
	public uint hp;
	public int ammo;
	public ParticleSystem playerGlow;

	public PowerUpAmmo getAmmo() {
		return new PowerUpAmmo(type, ammo);
	}
}
