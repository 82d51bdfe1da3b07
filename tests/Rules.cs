/*
 * Checks the game's core rules by driving its own classes directly: the state machine's call
 * order, entity damage and death, level lookup in the game data, and weapon uses with cooldown.
 * The tests share the Play base's scene and host, so parallel test runs are turned off.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The rules the jobs rest on, each through the game's own classes.</summary>
    public class Rules : Play
    {
        [Fact]
        public void StateRunsEnterOnceThenUpdateAndConditionAndEnterAgainAfterExit()
        {
            List<string> calls = new List<string>();
            State first = new State(), second = new State();
            StateMachine machine = new StateMachine();
            first.Set(() => calls.Add("enter"), () => calls.Add("update"), () => calls.Add("exit"));
            first.Condition(() => calls.Add("condition"));
            machine.SetState(first);
            machine.Update();
            machine.Update();
            // Switching away calls the old state's exit, and switching back calls its enter again.
            machine.SetState(second);
            machine.SetState(first);
            machine.Update();
            // Each Update runs update before condition.
            Assert.Equal(new[] { "enter", "update", "condition", "update", "condition", "exit", "enter", "update", "condition" }, calls);
        }

        [Fact]
        public void EntityHitFiresHitEachTimeAndKilledOnceAndDeadIgnoresHealth()
        {
            Run("load Level 2");
            Entity entity = Find("Enemy 1").GetComponent<Entity>();
            int hits = 0, kills = 0;
            entity.onHit += () => hits++;
            entity.onKilled += () => kills++;
            entity.Hit(20f);
            // Going from 20 damage to 10 health means the enemy starts at 30.
            Assert.Equal(10f, entity.health);
            entity.AddHealth(100f);
            // Health is capped at that starting 30, so adding 100 stops there.
            Assert.Equal(30f, entity.health);
            entity.Hit(50f);
            entity.Hit(5f);
            entity.Kill();
            entity.AddHealth(10f);
            // The 50 hit kills the enemy, so onKilled fires once. The later 5 hit still counts as
            // a hit, and Kill and AddHealth change nothing once the entity is dead.
            Assert.Equal((3, 1, 0f, true), (hits, kills, entity.health, entity.dead));
        }

        [Fact]
        public void GameDataFindsMenusBeforeLevelsAndTheNextLevel()
        {
            GameData data = Game.Get<GameData>();
            // A name is looked up among menus before levels.
            Assert.Same(data.menus[1], data.Get("Level Select"));
            Assert.Same(data.levels[1], data.Get("Level 2"));
            Assert.Null(data.Get("Level 3"));
            // GetNextLevel gives an index: 1 after Level 1, and -1 for the last level or a name
            // that is not a level.
            Assert.Equal((1, -1, -1), (data.GetNextLevel("Level 1"), data.GetNextLevel("Level 2"), data.GetNextLevel("Menu")));
        }

        [Fact]
        public void WeaponSpendsAUseAShotWaitsItsCooldownAndCapsAddedUses()
        {
            Run("load Level 2");
            Run("drag RightJoystick 100 0", "wait 2", "release RightJoystick");
            WeaponScene pistol = Game.Get<Player>().activeWeapon;
            pistol.Action();
            pistol.Action();
            // Two back-to-back calls spend only one use, because the second falls inside the
            // cooldown.
            Assert.Equal(11, pistol.usages);
            host.Wait(0.3f);
            pistol.Action();
            Assert.Equal(10, pistol.usages);
            pistol.AddUsages(50);
            // Added uses stop at 12.
            Assert.Equal(12, pistol.usages);
            for (int i = 0; i < 12; i++) { host.Wait(0.3f); pistol.Action(); }
            // With no uses left, the extra call spends nothing.
            pistol.Action();
            Assert.Equal(0, pistol.usages);
        }
    }
}
