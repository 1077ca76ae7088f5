/*
 * End-of-level screen that chooses its prompt based on whether the player survived, and offers to
 * load a level through Controller or return to the start screen.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameOverScript : MonoBehaviour
{
    [SerializeField] private Text nextLevel_txt;


    void Start()
    {
        // A living player means the level was won.
        if (Game.ModelGame.instance.playerAlive)
        {
            nextLevel_txt.text = "YOU WON! PLAY NEXT LEVEL?";
        }
        else
        {
            nextLevel_txt.text = "YOU LOST! RETRY LEVEL?";
        }
    }

    public void NextLevel()
    {
        Controller.LoadLevel(string.Empty);
    }

    public void MainMenu()
    {
        Application.LoadLevel("Start Screen");
    }

}
