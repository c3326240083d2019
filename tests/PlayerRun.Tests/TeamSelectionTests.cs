/*
 * These tests cover the New Game screen, where a difficulty and a team are picked, and check that
 * the picks carry into the run's saved party, its abilities and its unlocked enemies. Progress
 * that a picker depends on, such as a won run, an unlocked kit or enemy kills, is written into
 * shared stat objects. Where the test needs it to persist, it is then saved and reloaded through a
 * restart. The locks are read back from the rendered screen, and the results from the save data
 * and from shared references.
 */
using System.Linq;
using PlayerRun.Host;
using Rentetor.Tools.Stats;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.PlayerRun;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 6-7: the difficulty and team picked after New Game become the run's.</summary>
    public class TeamSelectionTests
    {
        /// <summary>
        /// The party member's ability ids in stored order, from slot 0 to AbilitiesCount-1; a
        /// member with no abilities gives an empty array.
        /// </summary>
        private static string[] Abilities(PartySaveData party, int index) =>
            Enumerable.Range(0, party.AbilitiesCount(index)).Select(i => party.GetAbilityId(index, i)).ToArray();

        /// <summary>A run won at the first difficulty, saved as the end of a run saves it; the program started again loads it.</summary>
        private static void WinARunAtNormal(Session player)
        {
            GameContent content = player.Host.Scene.Content;
            // Adds one RunWon count to the stats of difficulty 0 (Normal).
            Wiring.Shared<DifficultyStatTable>().AddStat(content.AllDifficulties.Get(0), content.RunWon, 1);
            // SaveAll is a coroutine, so it is started on the host's flow and RunUntilIdle lets it
            // finish; only then does the restarted host find the win on disk.
            player.Host.Flow.StartCoroutine(player.Host.Scene.Assets.Save.SaveAll());
            player.Host.RunUntilIdle();
            player.Restart();
        }

        [Fact]
        public void Job6_OnlyUnlockedDifficultiesCanBePicked_AWinOpensTheNextOne_TheRunKeepsItsDifficulty()
        {
            var player = new Session();
            player.Do("press NewGame");
            // Before any win, Normal is picked, Hard is listed but locked, and Insane is not
            // listed at all.
            Assert.Contains("Normal\n  (picked)\n  [Entry(Clone)] (disabled)\n  Hard\n  (locked)\n", player.Screen);
            Assert.DoesNotContain("Insane", player.Screen);
            // The refusal message is returned as the whole screen, so the pick leaves the
            // difficulty unchanged.
            Assert.Equal("entry 1 of Difficulties can't be picked now\n", player.Do("pick Difficulties 1"));

            // A run won at Normal: Hard opens and Insane shows, locked.
            WinARunAtNormal(player);
            // After the saved win, index 1 (Hard) can be picked.
            player.Do("press NewGame", "pick Difficulties 1");
            Assert.Contains("Hard\n  (picked)\n  [Entry(Clone)] (disabled)\n  Insane\n  (locked)\n", player.Screen);
            Assert.Equal("Hard", Wiring.Shared<DifficultySettingReference>().Object.name);

            // The run's difficulty is saved with it: Continue after a restart goes on at Hard, whose first room holds no prisoner.
            player.Do("press Join", "press Start");
            player.Restart().Do("press Continue");
            // The ?. makes a difficulty that is missing after the restart fail the comparison
            // instead of throwing.
            Assert.Equal("Hard", Wiring.Shared<DifficultySettingReference>().Object?.name);
            Assert.DoesNotContain("POW", player.Do("pick Ways 0", "press Go", "pick Nodes 0", "press Start"));
            player.AssertState("Mission");
        }

        [Fact]
        public void Job7_ThePickedTeamBecomesTheRunsPartyWithItsKitsAndLeader()
        {
            var player = new Session();
            player.Do("press NewGame");
            Assert.DoesNotContain("Fio", player.Screen); // locked until Marco and Eri start a run
            Assert.Contains("Assault\n  Balanced firepower\n  Handgun\n  ∞\n  Heavy Machine Gun\n  200/200\n  Grenade\n", player.Screen);
            // Start is refused until at least one character has joined.
            Assert.Equal("button Start can't be pressed now\n", player.Do("press Start"));
            // Next moves Marco from his first kit to Demolition before he joins, which is why the
            // rockets and Ammo Pack below are his.
            player.Do("press Next", "press Join");
            Assert.Contains("Demolition\n  Heavy ordnance\n  Handgun\n  ∞\n  Rocket Launcher\n", player.Screen);
            Assert.Contains("In the team", player.Screen);
            player.Do("pick Characters 1");
            Assert.DoesNotContain("[Next]", player.Screen); // Eri has one kit
            player.Do("press Join", "press Start");

            player.AssertState("WaySelection");
            Assert.Contains("Driver:\n  Marco\n", player.Screen); // the leader
            Assert.Equal("Marco", Wiring.AllAssets().OfType<CharacterReference>().First(r => r.name == "SelectedCharacter").Object.name); // the party's first
            PartySaveData party = player.Host.Scene.Assets.Party;
            Assert.Equal(new[] { "Marco", "Eri" }, new[] { party.GetCharacter(0).name, party.GetCharacter(1).name });
            // The kit's ammo pack adds 50%: 30 × 1.5 = 45.
            Assert.Equal(45, party.GetWeaponData(0, "special").ammo); // 30 rockets, +50% from the kit's ammo pack
            Assert.Equal(20, party.GetWeaponData(1, "special").ammo);
            Assert.Equal(new[] { "Grenade", "Ammo Pack", "Thick Armor" }, Abilities(party, 0)); // the kit's, then Normal's

            // Back leaves the run in progress, and after a restart the title screen offers
            // Continue for it.
            player.Do("press Back");
            Assert.Contains("[Continue]\n", player.Restart().Screen);
            player.Do("press Continue");
            Assert.Contains("Driver:\n  Marco\n", player.Screen);
        }

        [Fact]
        public void TheKitsShowTheirIndexLockAndPrice_TheyCycleOverTheUnlockedOnesOnly()
        {
            var player = new Session();
            player.Do("press NewGame");
            Assert.Contains("Marco\n  Assault\n  kit 0\n  (unlocked)\n  Demolition\n  kit 1\n  (unlocked)\n  Veteran\n  kit 2\n  1000 credits\n", player.Screen);
            // Kit rows are for display only, so the pick fails as if the list were empty.
            Assert.Equal("list Kits has 0 entries\n", player.Do("pick Kits 2")); // only shown: a kit is picked with Prev and Next
            Assert.Contains("  Demolition\n  Heavy ordnance\n", player.Do("press Next"));
            // From Demolition, Next wraps around to Assault because Veteran is still for sale.
            Assert.Contains("  Assault\n  Balanced firepower\n", player.Do("press Next")); // Veteran is for sale: skipped
            Assert.Contains("  Demolition\n  Heavy ordnance\n", player.Do("press Prev"));

            // Changed behind the screen through MacroData; "wait 1" lets the host redraw without
            // any other input.
            Wiring.Shared<MacroData>().AdminSetStartingKitIsUnlock("Marco", 2, true);
            Assert.Contains("  Veteran\n  kit 2\n  (unlocked)\n", player.Do("wait 1"));
            Assert.Contains("  Veteran\n  For the seasoned\n  Handgun\n  ∞\n  Shotgun\n  20/20\n  $1000\n  Medic\n", player.Do("press Next"));
        }

        [Fact]
        public void TheDifficultyGivesItsAbilities_EnemiesUnlockByDifficultyAndKills()
        {
            var player = new Session();
            // WinARunAtNormal restarts the session, so the New Game screen below already has Hard
            // unlocked.
            WinARunAtNormal(player);
            player.Do("press NewGame", "pick Difficulties 1", "press Join", "press Start");
            PartySaveData party = player.Host.Scene.Assets.Party;
            Assert.Equal(new[] { "Grenade" }, Abilities(party, 0)); // Hard gives nothing
            var enemies = Wiring.Shared<UnlockedEnemiesContext>();
            // Bosses are filtered out, so only the regular enemies are compared, in the order the
            // context lists them.
            Assert.Equal(new[] { "Rebel Soldier", "Mars People", "Rebel Tower", "Rebel Tank" }, enemies.GetValue.Where(e => e is not BossSheet).Select(e => e.name));

            Wiring.Shared<MacroData>().AddEnemyKills("Rebel Soldier", 10);
            // The kills take effect once the run is left and continued again.
            player.Do("press Back", "press Continue");
            Assert.Contains("Big Shiee", enemies.GetValue.Select(e => e.name));
        }
    }
}
