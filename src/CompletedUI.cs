/*
 * Level-complete panel. Showing it pauses the game, plays a sound and unlocks the next level, and
 * it sends the player to the End Screen scene when no level follows; hiding it unpauses.
 */
using UnityEngine;

public class CompletedUI : GameplayPanelUI
{
    private int nextLevel;

    [SerializeField]
    private AudioClip clip;

    protected override void Enabled()
    {
        base.Enabled();
        Game.pause = true;
        AudioSystem.PlaySFXOneShot(clip);

        bool success = UnlockNextLevel();
        if (false == success)
        {
            LoadingUI loading = Game.Get<LoadingUI>();
            loading.Load("End Screen");
        }
    }

    protected override void Disabled()
    {
        base.Disabled();
        Game.pause = false;
    }

    /// <summary>
    /// Open next level.
    /// </summary>
    /// <returns><c>true</c>, if next level was unlocked, <c>false</c> otherwise.</returns>
    private bool UnlockNextLevel()
    {
        LevelScene level = Game.Get<LevelScene>();
        GameData data = Game.Get<GameData>();
        // GetNextLevel gives -1 when the current level has no successor, which Enabled turns into
        // loading the end scene.
        nextLevel = data.GetNextLevel(level.levelName);
        if (-1 == nextLevel)
            return false;

        Data.SetLevel(nextLevel, true);
        return true;
    }
}
