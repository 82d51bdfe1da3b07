using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 5 to 14: the level's HUD, moving, firing, weapons, enemies, pickups and panels.</summary>
    public class Levels : Play
    {
        private Player Player { get { return Game.Get<Player>(); } }
        /// <summary>
        /// Level 1 has enemies named Enemy 1 to Enemy 3, matching its 3/3 counter.
        /// </summary>
        private Entity Enemy(int n) { return Find("Enemy " + n).GetComponent<Entity>(); }

        [Fact]
        public void LevelStartShowsTheHudAndASlotForEachOwnedWeaponInOrder()
        {
            Data.SetWeapon("Rifle", true);
            Run("load Level 1");
            // The values are compared as one tuple, so a failure shows all five HUD texts
            // together.
            Assert.Equal(("Level 1", "100", "12", "0", "3/3"), (Text("LevelText"), Text("HealthText"), Text("AmmoText"), Text("PointsText"), Text("EnemiesText")));
            Run("click Slot 2");
            Assert.Equal("Rifle", Player.activeWeapon.weapon.name);
            Run("click Slot 3");
            // Only two weapons are owned, so Slot 3 is not interactable. The stub Toggle ignores
            // clicks then, and the Rifle stays active.
            Assert.Equal(("Rifle", false), (Player.activeWeapon.weapon.name, Find("Slot 3").GetComponent<Toggle>().interactable));
        }

        [Fact]
        public void JoysticksWalkRelativeToFacingTurnAndJumpWithGravity()
        {
            // The click flips the AutoAim toggle, the same toggle a hard turn switches off in the
            // auto-aim test. With it off, turning here comes only from the joysticks.
            Run("load Level 2", "click AutoAim");
            // The player stands for 40 steps of 0.05 s, 2 s in all, and must be grounded at every
            // step.
            for (int i = 0; i < 40; i++) { Run("wait 0.05"); Assert.True(Player.grounded); }
            float head = Find("Head").transform.localPosition.y;
            Run("drag LeftJoystick 0 100", "wait 0.45");
            // The head height must change while walking. The 3 gives the decimal precision of the
            // comparison.
            Assert.NotEqual(head, Find("Head").transform.localPosition.y, 3);
            Run("wait 0.5", "release LeftJoystick");
            // The forward drag lasts 0.45 s plus 0.5 s, so a z of 4 to 6 means a speed of roughly
            // 4 to 6 units per second.
            Assert.InRange(Player.position.z, 4f, 6f);
            Run("drag RightJoystick 50 0", "wait 1", "release RightJoystick");
            Assert.InRange(Player.transform.eulerAngles.y, 10f, 30f);
            Run("drag LeftJoystick 0 100", "wait 0.5", "release LeftJoystick");
            // After the turn to the right, the same forward drag must also move the player along
            // positive x, because walking follows the facing.
            Assert.True(Player.position.x > 0.5f);
            Run("wait 1", "key Jump");
            Assert.True(Player.position.y > 0.1f);
            Run("wait 2");
            // Within 2 s, gravity must bring the jump back to exactly y 0.
            Assert.Equal(0f, Player.position.y);
        }

        [Fact]
        public void FireSpendsAmmoHitsTheEnemyInFrontAndTheAdRefillsAnEmptyGun()
        {
            Run("load Level 1", "press Fire", "wait 0.1", "release Fire");
            // A restarted level gives Enemy 1 a health of 30 (see the death test), so one pistol
            // shot takes 10 and leaves 20.
            Assert.Equal(("11", 20f), (Text("AmmoText"), Enemy(1).health));
            Assert.Equal(Color.red, Find("Body").GetComponent<Renderer>().material.color);
            Assert.Equal(20, Find("MuzzleFlash").GetComponent<ParticleSystem>().particleCount);
            Assert.False(Active("AmmoVideo"));
            // Holding fire for 3 s spends the clip, so the last press finds it empty and the
            // AmmoVideo offer appears.
            Run("press Fire", "wait 3", "release Fire", "wait 0.3", "press Fire", "release Fire");
            Assert.Equal(("0", true), (Text("AmmoText"), Active("AmmoVideo")));
            Run("click AmmoVideo");
            Assert.Equal("12", Text("AmmoText"));
            Assert.False(Game.pause);
        }

        [Fact]
        public void SlotSwitchesToTheKnifeWhichHitsByTouch()
        {
            Data.SetWeapon("Knife", true);
            Run("load Level 1", "click AutoAim", "click Slot 2");
            Assert.Equal("Knife", Player.activeWeapon.weapon.name);
            // Switching to the Knife hides the pistol model.
            Assert.False(Active("Pistol(Clone)"));
            Run("drag LeftJoystick 0 100", "wait 1.6", "release LeftJoystick");
            // Walking forward for 1.6 s reaches Enemy 1, and touching it with the knife kills it.
            Assert.False(Active("Enemy 1"));
        }

        [Fact]
        public void EnemiesWakeBySightOrHitChaseOutOfSightShootAndDieForPoints()
        {
            Run("load Level 1", "wait 3");
            Assert.True(Player.entity.health < 100f);
            // After 3 s, Enemy 1 has seen the player and attacks, while Enemy 2 has not and stays
            // idle.
            Assert.Equal((true, false, true), (Find("Enemy 1").GetComponent<Animator>().GetBool("Attack"),
                Find("Enemy 2").GetComponent<Animator>().GetBool("Attack"), Find("Enemy 2").GetComponent<Animator>().GetBool("Idle")));
            Run("load Level 2", "click AutoAim", "wait 2");
            // In Level 2 the enemy stays asleep at z 35, and the player is unhurt.
            Assert.Equal((100f, 35f), (Player.entity.health, Enemy(1).transform.position.z));
            // The shot wakes the enemy. The player then backs away for 1.2 s, and after 2 s more
            // the enemy must have chased it below z 34.
            Run("press Fire", "release Fire", "drag LeftJoystick 0 -100", "wait 1.2", "release LeftJoystick", "wait 2");
            Assert.True(Enemy(1).transform.position.z < 34f);
            Enemy(1).Hit(100f);
            Run("wait 0.1");
            Assert.False(Active("Enemy 1"));
            // One kill gives 5 points, shown on the HUD, and the blood effect emits 50 particles.
            Assert.Equal((5, "5", 50), (Data.points, Text("PointsText"), Find("Blood").GetComponent<ParticleSystem>().particleCount));
        }

        [Fact]
        public void LastEnemyCompletesTheLevelUnlocksNextAndTheLastLevelEnds()
        {
            Run("load Level 1");
            for (int i = 1; i <= 3; i++) Enemy(i).Kill();
            Run("wait 0.2");
            // With all three enemies dead, the counter reads 0/3, the completed panel pauses the
            // game, and level index 1 is unlocked in Data.
            Assert.Equal(("0/3", true, true, true), (Text("EnemiesText"), Active("CompletedUI"), Game.pause, Data.GetLevel(1)));
            Run("click Next", "wait 0.5");
            Assert.Equal(("Level 2", false), (Scene, Game.pause));
            Enemy(1).Kill();
            Run("wait 0.5");
            // Level 2 is the last level, so killing its enemy leads to the End Screen instead of
            // another level.
            Assert.Equal("End Screen", Scene);
        }

        [Fact]
        public void PickupsAddCappedAmountsVanishAndComeBackOnRestart()
        {
            Run("load Level 1", "press Fire", "wait 1", "release Fire", "wait 2");
            // One second of fire spends 4 rounds, so 12 drops to 8.
            Assert.Equal("8", Text("AmmoText"));
            Run("click AutoAim", "drag LeftJoystick 100 0", "wait 0.6", "release LeftJoystick");
            // The ammo pickup brings the count back up to 12 at most, then the pickup disappears.
            Assert.Equal(("12", false), (Text("AmmoText"), Active("Ammo")));
            float hurt = Player.entity.health;
            Run("drag LeftJoystick -100 0", "wait 1.2", "release LeftJoystick");
            // Health gains 25 but never goes above 100, and the health pickup disappears too.
            Assert.Equal((Mathf.Min(100f, hurt + 25f), false), (Player.entity.health, Active("Health")));
            Run("drag LeftJoystick 0 -100", "wait 3", "release LeftJoystick", "click Restart");
            // Restart brings both used pickups back.
            Assert.True(Active("Ammo") && Active("Health"));
        }

        [Fact]
        public void AutoAimTurnsToTheFirstEnemyInSightUntilAHardTurnSwitchesItOff()
        {
            Run("load Level 1");
            Enemy(1).Kill();
            Run("wait 2");
            // With Enemy 1 dead, auto aim turns the player 17 to 20 degrees toward the next enemy
            // it can see.
            Assert.InRange(Player.transform.eulerAngles.y, 17f, 20f);
            Run("drag RightJoystick 100 0", "wait 0.5", "release RightJoystick");
            // A full-strength turn of 100 switches AutoAim off.
            Assert.False(Find("AutoAim").GetComponent<Toggle>().isOn);
            Run("drag RightJoystick 50 0", "wait 0.5", "release RightJoystick");
            // With AutoAim off, a half-strength turn is no longer pulled back, so the yaw passes
            // 30 degrees.
            Assert.True(Player.transform.eulerAngles.y > 30f);
        }

        [Fact]
        public void DeathOpensDeadUiRestartRespawnsAllAndContinueRevives()
        {
            // The shots wake the enemies, and backing away for 3 s lets them kill the player.
            Run("load Level 1", "press Fire", "wait 1", "release Fire", "drag LeftJoystick 0 -100", "wait 3", "release LeftJoystick");
            Assert.Equal((true, true, 0f), (Active("DeadUI"), Game.pause, Player.entity.health));
            Run("click Restart");
            Assert.Equal((false, true, false), (Active("DeadUI"), Active("MainUI"), Game.pause));
            // Restart resets the player's position, health and HUD texts at once.
            Assert.Equal((Vector3.zero, 100f, "100", "12"), (Player.position, Player.entity.health, Text("HealthText"), Text("AmmoText")));
            Run("wait 0.1");
            // The enemies are back after the next 0.1 s, at full count and full health of 30.
            Assert.Equal(("3/3", 30f), (Text("EnemiesText"), Enemy(1).health));
            Player.entity.Kill();
            Run("ad skipped", "click Continue");
            // A skipped ad makes Continue do nothing: the player stays dead and the game stays
            // paused.
            Assert.Equal((true, 0f, true), (Active("DeadUI"), Player.entity.health, Game.pause));
            Run("ad finished", "click Continue");
            // A finished ad revives the player at full health, unpauses the game and shows the
            // Pause button again.
            Assert.Equal((false, 100f, false, true), (Active("DeadUI"), Player.entity.health, Game.pause, Active("Pause")));
            Player.entity.Kill();
            Run("click Weapons", "wait 0.5");
            // Weapons leaves the dead panel for the shop scene and unpauses the game.
            Assert.Equal(("Weapons", false), (Scene, Game.pause));
        }

        [Fact]
        public void PauseShowsAndSavesTheVolumesAndResumeOrThePauseKeyUnpauses()
        {
            Run("load Level 2", "click Pause");
            // Opening the pause panel hides MainUI, and the music slider starts at the saved
            // volume of 1.
            Assert.Equal((true, false, 1f), (Game.pause, Active("MainUI"), Find("Music").GetComponent<Slider>().value));
            Run("slider Music 0.5", "slider SFX 0.25");
            // Moving the sliders saves both volumes in Data and applies the music volume to the
            // music source.
            Assert.Equal((0.5f, 0.25f, 0.5f), (Data.music, Data.sfx, Find("MusicPoints").GetComponentInChildren<AudioSource>().volume));
            Run("click Resume");
            Assert.Equal((false, true), (Game.pause, Active("MainUI")));
            Run("click Pause", "key Pause");
            // The Pause key closes the panel just as Resume does.
            Assert.Equal((false, false, true), (Game.pause, Active("PauseUI"), Active("Pause")));
            Run("click Pause");
            // The panel has now been opened three times, yet Resume's onClick must hold a single
            // handler, so opening the panel never adds duplicates.
            Assert.Single(Find("Resume").GetComponent<ButtonUI>().onClick.GetInvocationList());
        }
    }
}
