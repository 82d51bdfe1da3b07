/*
 * Death panel that pauses the game and plays a sound while shown, keeping the inherited button
 * bindings, and unpauses when hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeadUI : GameplayPanelUI
{
    #region Buttons

    [Header("Buttons")]
    [SerializeField]
    private AudioClip clip;
    #endregion

    protected override void Enabled()
    {
        base.Enabled();
        Game.pause = true;
        AudioSystem.PlaySFXOneShot(clip);
    }

    protected override void Disabled()
    {
        base.Disabled();
        Game.pause = false;

    }
}
