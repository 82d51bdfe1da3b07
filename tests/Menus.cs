/*
 * These tests cover the menus and persistence. They begin in the Menu scene, as the first test
 * checks before it runs any command, and move between scenes with clicks followed by waits. They
 * check music and sound-effect sources by object name, the loading fill, the level-select grid,
 * the shop and its ad answers, and the end screen. They also cover the cursor on app pause, and
 * saved progress found again after the host restarts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 1, 2, 3, 4, 15, 17 and 18: start, menu, level select, shop, end screen, app pause, saved progress.</summary>
    public class Menus : Play
    {
        /// <summary>
        /// The music source is the first AudioSource under MusicPoints.
        /// </summary>
        private AudioSource Music { get { return Find("MusicPoints").GetComponentInChildren<AudioSource>(); } }

        [Fact]
        public void StartPlaysEachScenesMusicOnceAndSoundsTakeAnIdlePointOrANewOne()
        {
            // No command has run yet, so this is the state right after start.
            Assert.Equal(("Menu Music", true), (Music.clip.name, Music.isPlaying));
            Run("click Play", "wait 0.5");
            // Level Select shares the menu music, and the clip must not be changed or restarted.
            Assert.Equal(("Level Select", "Menu Music"), (Scene, Music.clip.name));
            AudioSource[] points = Find("SFXPoints").GetComponentsInChildren<AudioSource>();
            Assert.Equal(3, points.Length);
            AudioClip shot = Game.Get<GameData>().weapons[0].clip;
            for (int i = 0; i < 4; i++) AudioSystem.PlaySFXOneShot(shot);
            // Four shots on three busy points leave none idle for the fourth, so a fourth point is
            // created.
            Assert.Equal(4, Find("SFXPoints").GetComponentsInChildren<AudioSource>().Length);
            // Every original point is still playing, so no sound was cut short to make room.
            Assert.All(points, p => Assert.True(p.isPlaying));
            Run("load Level 1");
            Assert.Equal(("Level Music", true), (Music.clip.name, Music.isPlaying));
        }

        [Fact]
        public void PlayLoadsLevelSelectThroughTheLoadingFillAndTheTitleFollowsTheLanguage()
        {
            Assert.Equal("First Person Shooter", Text("Title"));
            Run("click Play");
            Image fill = Find("Fill").GetComponent<Image>();
            float first = fill.fillAmount;
            Run("wait 0.1");
            // One frame into the load, the fill must show partial progress, above 0.01 and not yet
            // past 0.9.
            Assert.InRange(first, 0.01f, 0.9f);
            Run("wait 0.2");
            Assert.Equal(("Level Select", 1f), (Scene, fill.fillAmount));
            // Only one loading screen may exist once the new scene is in place.
            Assert.Single(Object.FindObjectsOfType<LoadingUI>());
            Data.language = (int)Language.Spanish;
            Run("click Back", "wait 0.5");
            // The language is changed before Back, and the Menu title shown after the reload
            // follows the new setting.
            Assert.Equal(("Menu", "Disparos en Primera Persona"), (Scene, Text("Title")));
        }

        [Fact]
        public void LevelSelectGridsHoldOneButtonEachAndOnlyUnlockedLevelsLoad()
        {
            Run("click Play", "wait 0.5");
            Assert.Equal(2, Find("Grids").transform.childCount);
            // Here "Text#2" stands for the second object named Text, and the other "#2" names work
            // the same way.
            Assert.Equal(("1", "2"), (Text("Text"), Text("Text#2")));
            Assert.False(Find("LevelButton(Clone)#2").GetComponent<Button>().interactable);
            Run("click LevelButton(Clone)#2", "wait 0.5");
            // Level 2 is still locked, so its button is not interactable and the click leaves the
            // scene unchanged.
            Assert.Equal("Level Select", Scene);
            Assert.False(Find("Icon").GetComponent<Image>().enabled);
            Run("hover LevelButton(Clone)");
            // The icon stays hidden until the pointer hovers over an unlocked level button.
            Assert.True(Find("Icon").GetComponent<Image>().enabled);
            Run("click Weapons", "wait 0.5");
            Assert.Equal("Weapons", Scene);
            Run("click Levels", "wait 0.5", "click LevelButton(Clone)", "wait 0.5");
            // The first level button works after a round trip through the shop.
            Assert.Equal("Level 1", Scene);
        }

        [Fact]
        public void ShopRefusesTooFewPointsAddsTheFinishedAdOnlyAndBuyingEquips()
        {
            Run("load Weapons");
            Assert.Equal(("0", "Pistol", "$10", "$200"), (Text("Points"), Text("Title"), Text("Text"), Text("Text#2")));
            Assert.Equal(3, Object.FindObjectsOfType<WeaponSlot>().Length);
            Assert.True(Active("Rifle Model(Clone)"));
            Run("click Button#2");
            // With 0 points, the purchase is refused and Data keeps the Rifle unowned.
            Assert.Equal(("0", false), (Text("Points"), Data.GetWeapon("Rifle")));
            Run("ad skipped", "click Video");
            // A skipped ad adds no points.
            Assert.Equal("0", Text("Points"));
            Run("ad finished", "click Video", "click Button#2");
            // After the finished ad and the purchase, 50 points remain, the Rifle is owned, and
            // one ButtonUI more than three exists.
            Assert.Equal(("50", true, 1), (Text("Points"), Data.GetWeapon("Rifle"), Object.FindObjectsOfType<ButtonUI>().Length - 3));
            // Unlocking level index 1 is what makes Continue go to Level 2.
            Data.SetLevel(1, true);
            Run("click Continue", "wait 0.5");
            Assert.Equal("Level 2", Scene);
        }

        [Fact]
        public void FirstStartGivesTheFirstLevelAndWeaponAndTheNextStartFindsTheProgress()
        {
            GameData data = Game.Get<GameData>();
            Assert.Equal((0, 1f, 1f, true, false), (Data.points, Data.music, Data.sfx, Data.GetLevel(0), Data.GetLevel(1)));
            // On a first start, only the first weapon is equipped.
            Assert.Equal((true, false, false), (data.weapons[0].equipped, data.weapons[1].equipped, data.weapons[2].equipped));
            Run("load Weapons", "wait 0.3", "click Video", "click Button#2");
            // The prefs are pointed at the save file before the host restarts, so the second start
            // reads back what this run wrote.
            PlayerPrefs.path = save;
            host.Start();
            Run("load Weapons");
            // The 50 points and the bought weapon are kept across the restart.
            Assert.Equal(("50", "$10", false), (Text("Points"), Text("Text"), Active("Text#2")));
        }

        [Fact]
        public void EndScreenMenuClosesThePanelAndLoadsTheMenu()
        {
            Run("load End Screen", "click Menu");
            // The panel closes at once on the click, while the scene changes only after the wait.
            Assert.False(Active("EndUI"));
            Run("wait 0.5");
            Assert.Equal("Menu", Scene);
        }

        [Fact]
        public void AppPauseUnlocksAndShowsTheCursor()
        {
            Run("load Level 2");
            Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
            Run("apppause on", "wait 1");
            // Pausing the app frees the cursor that the level locked and hid.
            Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        }
    }
}
