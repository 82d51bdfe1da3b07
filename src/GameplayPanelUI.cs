/*
 * Shared base for gameplay overlays. Each optional button assigned in the inspector is bound to a
 * scene action when the panel is enabled and unbound when it is disabled. Actions go through
 * LevelScene for next level, restart and continue, or through LoadingUI to switch scenes;
 * continuing first requires a completed rewarded ad.
 */
using UnityEngine;

public class GameplayPanelUI : FadePanelUI
{
    #region Buttons

    [Header("Gameplay Panel")]
    [SerializeField]
    private ButtonUI nextButton;
    [SerializeField]
    private ButtonUI restartButton;
    [SerializeField]
    private ButtonUI continueButton;
    [SerializeField]
    private ButtonUI menuButton;
    [SerializeField]
    private ButtonUI levelsButton;
    [SerializeField]
    private ButtonUI weaponsButton;
    #endregion

    #region Buttons Events

    /// <summary>
    /// Does not call the base hook, which is empty in FadePanelUI; subclasses reach this one
    /// through base.Enabled.
    /// </summary>
    protected override void Enabled()
    {
        BindAll();
    }


    protected override void Disabled()
    {
        UnbindAll();
    }
    #endregion

    #region Event Binders

    private void BindAll()
    {
        BindButton(nextButton, Next);
        BindButton(restartButton, Restart);
        BindButton(continueButton, Continue);
        BindButton(levelsButton, LoadLevels);
        BindButton(weaponsButton, LoadWeapons);
        BindButton(menuButton, LoadMenu);
    }

    private void UnbindAll()
    {
        UnbindButton(nextButton, Next);
        UnbindButton(restartButton, Restart);
        UnbindButton(continueButton, Continue);
        UnbindButton(levelsButton, LoadLevels);
        UnbindButton(weaponsButton, LoadWeapons);
        UnbindButton(menuButton, LoadMenu);
    }

    /// <summary>
    /// Unassigned buttons are skipped. Removal works because method-group delegates on the same
    /// instance and method compare equal.
    /// </summary>
    private void BindButton(ButtonUI button, OnClick onClick)
    {
        if (button) button.onClick += onClick;
    }

    private void UnbindButton(ButtonUI button, OnClick onClick)
    {
        if (button) button.onClick -= onClick;
    }
    #endregion

    #region Implemented Actions

    private void Next()
    {
        LevelScene level = Game.Get<LevelScene>();
        level.NextLevel();
    }

    private void Restart()
    {
        LevelScene level = Game.Get<LevelScene>();
        level.LevelRestart();
        // Deactivates without the fade, which runs Disabled, unbinding the buttons and, in the
        // pausing subclasses, unpausing.
        SetActive(false);
    }

    private void Continue()
    {
        UnityEngine.Advertisements.ShowOptions show=new UnityEngine.Advertisements.ShowOptions();
        show.resultCallback = ContinueReward;
        UnityEngine.Advertisements.Advertisement.Show("rewardedVideo",show);
    }

    /// <summary>
    /// Only a fully watched ad resumes play: the level continues, this panel hides and the main
    /// panel opens; skipped or failed views leave the panel showing.
    /// </summary>
    private void ContinueReward(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                LevelScene level = Game.Get<LevelScene>();
                if (null == level)
                    return;

                level.Continue();
                SetActive(false);
                GameplayUI ui = Game.Get<GameplayUI>();
                ui.mainUI.Open();
                break;
        }
    }


    private void LoadLevels()
    {
        LoadingUI loadingUI = Game.Get<LoadingUI>();
        loadingUI.Load("Level Select");
    }

    private void LoadWeapons()
    {
        LoadingUI loadingUI = Game.Get<LoadingUI>();
        loadingUI.Load("Weapons");
    }

    private void LoadMenu()
    {
        LoadingUI loadingUI = Game.Get<LoadingUI>();
        loadingUI.Load("Menu");
    }

    #endregion
}
