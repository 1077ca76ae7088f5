/*
 * Heads-up display showing player health or shield, the enemy count, the level number and three
 * power-up buttons, and letting the player toggle power-ups by key or button. Start fills every
 * field once, then subscribes to change events from the game model and the ammo manager, so later
 * refreshes are event-driven. OnDestroy removes those subscriptions. Key input is read only when
 * not running on mobile. The pause button spawns a pause menu under this HUD.
 */
using UnityEngine;
using UnityEngine.UI;

using Game;

public class GameHUD : MonoBehaviour
{
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private Text health_txt;
    [SerializeField] private Text level_txt;
    [SerializeField] private Text enemy_txt;
    [SerializeField] private Graphic yellowPowerUp;
    [SerializeField] private Text yellowPowerUp_txt;
    [SerializeField] private Graphic greenPowerUp;
    [SerializeField] private Text greenPowerUp_txt;
    [SerializeField] private Graphic bluePowerUp;
    [SerializeField] private Text bluePowerUp_txt;

    /// <summary>
    /// Alpha for an active power-up's icon and count. Inactive ones drop to the lower value below.
    /// </summary>
    private float powerUpToggledOnAlpha = 0.8f;
    private float powerUpToggledOffAlpha = 0.3f;

    ModelGame gameModel;
    Model model;
    ControllerGame controllerGame;


    void Start()
    {
        gameModel = ModelGame.instance;
        model = Model.instance;
        controllerGame = ControllerGame.Instance;

        // Refresh before subscribing so the HUD shows current values rather than waiting for the
        // first event.
        UpdatePlayersHealth();
        UpdateEnemiesAlive();
        UpdateAmmo();
        level_txt.text = string.Format("LEVEL " + model.level);

        gameModel.PlayerHealthUpdated += PlayersHealthUpdated;
        gameModel.EnemiesAliveUpdated += EnemiesAliveUpdated;
        controllerGame.AmmoManager.AmmoAmountUpdated += AmmoAmountUpdatedHandler;
    }

    void Update()
    {
        if (!model.inMobile)
        {
            // First PowerUp
            if (Input.GetKeyDown(KeyCode.Z))
            {
                controllerGame.AmmoManager.AmmoActiveToggleByType(PowerUp.PowerUpType.First);
            }
            // Second PowerUp
            else if (Input.GetKeyDown(KeyCode.X))
            {
                controllerGame.AmmoManager.AmmoActiveToggleByType(PowerUp.PowerUpType.Second);
            }
            // Third PowerUp
            else if (Input.GetKeyDown(KeyCode.C))
            {
                controllerGame.AmmoManager.AmmoActiveToggleByType(PowerUp.PowerUpType.Third);
            }
        }
    }

    void OnDestroy()
    {
        gameModel.PlayerHealthUpdated -= PlayersHealthUpdated;
        gameModel.EnemiesAliveUpdated -= EnemiesAliveUpdated;
        // A disposed ControllerGame has already dropped its AmmoManager and that one's listeners.
        if (controllerGame.AmmoManager != null)
        {
            controllerGame.AmmoManager.AmmoAmountUpdated -= AmmoAmountUpdatedHandler;
        }
        gameModel = null;
        model = null;
        controllerGame = null;
    }

    void PowerUpButtonSetState(PowerUpAmmo ammo, Graphic graphic, Text text)
    {
        // Reveal the button, because UpdateAmmo hides all three before calling this.
        graphic.gameObject.SetActive(true);

        Color color = graphic.color;
        Color textColor = text.color;

        // Only alpha changes, so the colour set in the editor is kept.
        if (ammo.Active)
        {
            color.a = powerUpToggledOnAlpha;
            textColor.a = powerUpToggledOnAlpha;
        }
        else
        {
            color.a = powerUpToggledOffAlpha;
            textColor.a = powerUpToggledOffAlpha;
        }

        // Set the buttons new colour
        graphic.color = color;
        text.color = textColor;

        // Update the text field
        text.text = ammo.Ammo.ToString();
    }

    void UpdatePlayersHealth()
    {
        // The float cast makes the ratio fractional: 45 of 60 gives 0.75, shown as HEALTH 75%.
        float currentHealthPercent = (float)gameModel.PlayersHealth / gameModel.playersMaxHealth;
        // Shield text replaces health only at full health with some shield left. Otherwise the
        // percentage is truncated, so 0.999 shows 99%.
        if (currentHealthPercent >= 1f && gameModel.PlayersShieldPower > 0)
        {
            health_txt.text = string.Format("SHIELD " + gameModel.PlayersShieldPower);
        }
        else
        {
            int currentHealthInt = (int)(currentHealthPercent * 100);
            health_txt.text = string.Format("HEALTH " + currentHealthInt + "%");
        }
    }

    void UpdateEnemiesAlive()
    {
        enemy_txt.text = string.Format("ENEMIES " + gameModel.EnemiesAlive);
    }

    void UpdateAmmo()
    {
        // Hide all buttons first so a power-up no longer held disappears. The loop re-shows those
        // still present.
        yellowPowerUp.gameObject.SetActive(false);
        greenPowerUp.gameObject.SetActive(false);
        bluePowerUp.gameObject.SetActive(false);

        if (controllerGame.AmmoManager.AmmoCount > 0)
        {
            // Update each powerUp button, based on the array of powerUps we've collected
            for (uint i = 0; i < controllerGame.AmmoManager.AmmoCount; i++)
            {
                PowerUpAmmo ammo = controllerGame.AmmoManager.GetAmmoByPosition(i);

                // A type outside these three leaves no button shown.
                switch (ammo.Type)
                {
                case PowerUp.PowerUpType.First:
                    PowerUpButtonSetState(ammo, yellowPowerUp, yellowPowerUp_txt);
                    break;
                case PowerUp.PowerUpType.Second:
                    PowerUpButtonSetState(ammo, greenPowerUp, greenPowerUp_txt);
                    break;
                case PowerUp.PowerUpType.Third:
                    PowerUpButtonSetState(ammo, bluePowerUp, bluePowerUp_txt);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Handlers ignore their arguments and redraw the whole field from the current model state.
    /// </summary>
    void AmmoAmountUpdatedHandler(object sender, System.EventArgs e)
    {
        UpdateAmmo();
    }

    void PlayersHealthUpdated(object sender, System.EventArgs e)
    {
        UpdatePlayersHealth();
    }

    void EnemiesAliveUpdated(object sender, System.EventArgs e)
    {
        UpdateEnemiesAlive();
    }

    /// <summary>
    /// Public toggles for on-screen buttons, matching keys Z, X and C.
    /// </summary>
    public void YellowPowerUpToggle()
    {
        controllerGame.AmmoManager.AmmoActiveToggleByType(PowerUp.PowerUpType.First);
    }

    public void GreenPowerUpToggle()
    {
        controllerGame.AmmoManager.AmmoActiveToggleByType(PowerUp.PowerUpType.Second);
    }

    public void BluePowerUpToggle()
    {
        controllerGame.AmmoManager.AmmoActiveToggleByType(PowerUp.PowerUpType.Third);
    }

    public void PauseButton()
    {
        // Spawn pause menu
        GameObject tempMenu = Instantiate(pauseMenu);
        // Passing false keeps the menu's local layout instead of preserving its world position.
        tempMenu.transform.SetParent(transform, false);
    }
}
