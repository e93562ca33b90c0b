/*
 * Options screen controller. On start it shows the stored auto-target-boost setting and wires the
 * back button and both toggles to handlers. Those handlers write the settings into
 * SoccerCarProperties, and the sound toggle is also passed to EffectsManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class OptionsUI
{
    public Toggle autoTargetBoost;
    public Toggle allowSound;
    public Button backMainMenu;
}

public class Options : MonoBehaviour 
{
    public OptionsUI optionsUI;

	void Start () 
    {
        // Set before the listeners are attached, so loading the stored value does not call
        // SetAutoTargetBoost back.
        optionsUI.autoTargetBoost.isOn = SoccerCarProperties.GetAutoTargetBoost ();

        optionsUI.backMainMenu.onClick.AddListener (BackToMainMenu);
        optionsUI.allowSound.onValueChanged.AddListener (SetSound);
        optionsUI.autoTargetBoost.onValueChanged.AddListener (SetAutoTargetBoost);
	}

    public void SetAutoTargetBoost(bool on)
    {
        SoccerCarProperties.SetAutoTargetBoost (on);
    }

    public void SetSound (bool enable)
    {
        SoccerCarProperties.allowSound = enable;
        EffectsManager.AllowSound(enable);
    }

    public void SetShowFPS (bool show)
    {
        SoccerCarProperties.showFPS = show;
    }

    public void BackToMainMenu ()
    {
        SoccerCarManager.instance.LoadMainScene ();
    }
}
