/*
 * Pause menu that pauses the game when it starts and resumes it before any action that leaves it,
 * whether closing, restarting or returning to the main menu. Options, help and info open extra
 * prefabs on top while the game stays paused.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

class InGamePauseMenu : ScreenAbstract
{
    [SerializeField] private GameObject optionsMenuPrefab;
    [SerializeField] private GameObject helpMainInstructions;


	void Start ()
    {
        ControllerGame.Instance.PauseGame();
    }
	
	public void Resume()
    {
        ControllerGame.Instance.ResumeGame();
        Destroy(gameObject);
    }

    public void MainMenu()
    {
        // Each exit resumes first so the game is not left paused after the menu goes away.
        ControllerGame.Instance.ResumeGame();
        Controller.LoadStartScreen();
    }

    public void Restart()
    {
        ControllerGame.Instance.ResumeGame();
        Controller.LoadLevel(string.Empty);
    }

    public void Recalibrate()
    {
        GameObject tempMenu = Instantiate(optionsMenuPrefab);
        tempMenu.GetComponent<OptionMenusScript>().OpenGyroMenu();
    }

    public void Sound()
    {
        GameObject tempMenu = Instantiate(optionsMenuPrefab);
        tempMenu.GetComponent<OptionMenusScript>().OpenSoundMenu();
    }

    public void Help()
    {
        Instantiate(helpMainInstructions);
    }

    public void Info()
    {
        GameObject tempMenu = Instantiate(optionsMenuPrefab);
        tempMenu.GetComponent<OptionMenusScript>().OpenInfoMenu();
    }

}
