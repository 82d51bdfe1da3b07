/*
 * Pause panel: enabling it pauses the game and shows the saved music and sfx volumes. Slider
 * changes are written to Data and applied through AudioSystem, and disabling the panel unpauses.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : GameplayPanelUI
{
    [Header("Sliders")]
    [SerializeField] Slider music;
    [SerializeField] Slider sfx;

    protected override void Enabled()
    {
        base.Enabled();
        
        Game.pause = true;
        // Values are set before the listeners are added, so loading them does not call the
        // handlers.
        music.value = Data.music;
        sfx.value = Data.sfx;
        
        music.onValueChanged.AddListener(OnMusicValueChanged);
        sfx.onValueChanged.AddListener(OnSfxValueChanged);
    }

    protected override void Disabled()
    {
        base.Disabled();

        // Removed here so the next open does not add them twice.
        music.onValueChanged.RemoveListener(OnMusicValueChanged);
        sfx.onValueChanged.RemoveListener(OnSfxValueChanged);
        
        Game.pause = false;
    }

    private void Update()
    {
        // The Pause key closes the panel and brings the main panel back, as Resume does; opening
        // it happens elsewhere.
        if(Input.GetKeyDown(KeyCode.Pause))
        {
            gameObject.SetActive(false);
            Game.Get<GameplayUI>().mainUI.Open();
        }
    }

    private void OnMusicValueChanged(float value)
    {
        Data.music = value;
        AudioSystem.UpdateMusicVolume();
    }

    private void OnSfxValueChanged(float value)
    {
        Data.sfx = value;
        AudioSystem.UpdateSFXVolume();
    }
}
