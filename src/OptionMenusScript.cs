// Options menu with gyro, sound and info panels.
using UnityEngine;

public class OptionMenusScript : MonoBehaviour {
	/// <summary>
	/// Scenes fills these private fields by name through Engine.Set.
	/// </summary>
	[SerializeField]
	private GameObject gyroPanel;
	[SerializeField]
	private GameObject soundPanel;
	[SerializeField]
	private GameObject infoPanel;

	public void OpenGyroMenu() {
		ShowPanel(gyroPanel);
	}

	public void OpenSoundMenu() {
		ShowPanel(soundPanel);
	}

	public void OpenInfoMenu() {
		ShowPanel(infoPanel);
	}

	/// <summary>
	/// Leaves only the chosen panel active; an object that is none of the three deactivates all of
	/// them.
	/// </summary>
	private void ShowPanel(GameObject panel) {
		gyroPanel.SetActive(panel == gyroPanel);
		soundPanel.SetActive(panel == soundPanel);
		infoPanel.SetActive(panel == infoPanel);
	}

	public void Recalibrate() {
		// Relies on the object named "Player" that each level scene builds.
		GameObject.Find("Player").GetComponent<PlayerScript>().ResetAxes();
	}

	public void MuteMusic() {
		Controller.MuteMusicToggle();
	}

	public void MuteSFX() {
		Controller.MuteSFXToggle();
	}

	public void Close() {
		// Destroys the whole menu object, panels included.
		Destroy(gameObject);
	}
}
