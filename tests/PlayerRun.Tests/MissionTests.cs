/*
 * Tests the strategic map and missions by driving a Session with screen commands, then checking
 * screen text, save files and shared assets. ToMap starts a new run on the first way's map, Play
 * runs one node's mission to its result, and FirstChoicesToMap clicks through the level-up and
 * reward screens back to the map. LevelUpTests, MetaTests and ModRewardTests reuse these helpers.
 * Restart followed by Continue checks what the saves bring back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayerRun.Host;
using Rentetor.ValleLia.Alert;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Objectives;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 9, 10, 11 and 30: a node picked, its mission previewed, started, saved mid-way and resumed, ended; bombings and rescues.</summary>
    public class MissionTests
    {
        private static T Shared<T>() where T : UnityEngine.ScriptableObject => Wiring.Shared<T>();

        /// <summary>A new run with Marco on the Desert Way's map.</summary>
        internal static Session ToMap()
        {
            var player = new Session();
            player.Do("press NewGame");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            player.Do("pick Ways 0", "press Go");
            player.AssertState("StrategicMap");
            return player;
        }

        /// <summary>Plays the node whose mission is <paramref name="mission"/> (with the lines <paramref name="played"/>) to its result and goes on.</summary>
        internal static void Play(Session player, string mission, params string[] played)
        {
            // Finds the map line holding ": <mission> " and takes the last word before the colon
            // as the node id. For "  Desert Town 1B: Oasis Raid - ..." that gives "1B".
            string line = player.Screen.Split("\n").First(l => l.Contains(": " + mission + " "));
            string node = line.Substring(0, line.IndexOf(':')).Split(' ').Last();
            player.Do("press " + node, "press Start");
            player.Do(played);
            // The mission is skipped, which wins it, and Continue leaves the result screen.
            player.Do("press Skip Mission", "press Continue");
        }

        /// <summary>On to the map after a result: the medals earned to the first member, the first choice of each level up and medal reward.</summary>
        internal static void FirstChoicesToMap(Session player)
        {
            // On the MedalRecipient screen it picks party member 0; on the others it picks choice
            // 0. The cap of ten passes stops the loop if the map is never reached.
            for (int i = 0; i < 10 && player.State != "StrategicMap"; i++)
                player.Do(player.State == "MedalRecipient" ? "pick Party 0" : "pick Choices 0", "press Validate");
        }

        /// <summary>
        /// Reads the first TacticMap.json found anywhere under the session folder.
        /// </summary>
        private static string TacticMapSave(Session player) => File.ReadAllText(Directory.GetFiles(player.Folder, "TacticMap.json", SearchOption.AllDirectories)[0]);

        [Fact]
        public void Job9_APickedNodePreviewsItsMissionThenStartsIt()
        {
            Session player = ToMap();
            player.Do("pick Nodes 1");
            player.AssertState("MissionPreview");
            Assert.Contains("Mission: Oasis Raid\n  Rewards: Coins x150 + Ammo Crate x1\n", player.Screen);
            Assert.Contains("2 mission(s) left before the boss", player.Screen);

            player.Do("press Start");
            player.AssertState("Mission");
            Assert.Contains("Turn 1\n", player.Screen);
            Assert.Contains("Marco: HP 10/10\n", player.Screen);
            // Starting the mission already writes its id to the save.
            Assert.Contains("\"onGoingMissionId\":\"Oasis Raid\"", TacticMapSave(player));
        }

        [Fact]
        public void Job10_AMissionSavedAtATurnsEndResumesOnContinue()
        {
            Session player = ToMap();
            // "turn" ends the first turn, after which a restart can resume the mission.
            player.Do("pick Nodes 1", "press Start", "rescue Marco", "turn");
            string secondary = player.Screen.Split('\n').First(l => l.Contains("Secondary objective"));

            player.Restart();
            player.Do("press Continue");
            player.AssertState("Mission");
            Assert.Contains("Mission: Oasis Raid\n  Rewards: Coins x150 + Ammo Crate x1\n", player.Screen);
            // The resumed mission is on turn 2 and keeps the rescue, and the progress log ends
            // with RunResumed.
            Assert.Contains(secondary + "\n  Turn 2\n  POW 1 rescued at (0, 0, 0)\n", player.Screen);
            Assert.EndsWith("RunResumed\n", File.ReadAllText(Path.Combine(player.Folder, "progress.log")));
            player.Do("press Skip Mission");
            // With one turn played, 7 turns are left, against 8 when skipping at once.
            Assert.Contains("Objective: Reach the exit (7 turns left) - Completed\n  " + secondary.Trim() + " - Completed\n", player.Screen);
        }

        [Fact]
        public void Job11_ASkippedMissionIsWonAndItsResultsApplied()
        {
            Session player = ToMap();
            player.Do("pick Nodes 1", "press Start", "rescue Marco", "press Skip Mission");
            player.AssertState("MissionResult");
            Assert.Contains("Objective: Reach the exit (8 turns left) - Completed\n", player.Screen);
            Assert.Contains("Rewards earned:\n  Coins x150\n  Ammo Crate x1\n", player.Screen);

            player.Do("press Continue");
            player.AssertState("StrategicMap");
            Assert.Contains("1B: Oasis Raid - Coins + Ammo Crate [visited]", player.Screen);
            Assert.Equal(1, Shared<CampaignRunData>().GetCurrentRegionMissionWinCount());
            // The 150 coins of the reward plus 50 for the rescue.
            Assert.Equal(200, Shared<Purse>().Coins); // 50 for the rescue
            Assert.Equal(15, Shared<PartySaveData>().GetTotalXP(0));
            Assert.False(Shared<TacticMapContext>().HasOnGoingMission);
        }

        [Fact]
        public void Job30_BombingsCutMaxHpOnceARegionMissionWasWonAndAPrisonerIsRescuedOnce()
        {
            Session player = ToMap();
            player.Do("pick Nodes 1", "press Start", "rescue Marco");
            Assert.Contains("POW 1 rescued", player.Screen);
            // A rescue pays 50 once; an unknown unit is refused, and a second rescue of the same
            // unit adds nothing.
            Assert.Equal(50, Shared<Purse>().Coins);
            Assert.Equal("no unit Eri in the mission\n", player.Do("rescue Eri"));
            player.Do("rescue Marco");
            Assert.Equal(50, Shared<Purse>().Coins);

            player.Do("press Skip Mission", "press Continue", "pick Nodes 0");
            Assert.Contains("Bombings are under way!\n", player.Screen);
            // After one region win, bombings cut max HP by 2, so 10 becomes 8, and the cut
            // survives a save and restart.
            Assert.Contains("Max HP malus: -2\n", player.Screen);
            player.Do("press Start");
            Assert.Contains("Marco: HP 8/8\n  LVL: 0\n  15/20 EXP\n  XP bar 75%\n", player.Screen);
            player.Do("turn");
            player.Restart();
            Assert.Contains("Marco: HP 8/8\n", player.Do("press Continue"));
        }

        [Fact]
        public void TheEnemiesComeBeforeTheStartsSave_ABossMapHasNoBombings()
        {
            Session player = ToMap();
            Play(player, "Oasis Raid");
            Play(player, "Rescue the Scientist");
            FirstChoicesToMap(player);
            player.Do("pick Nodes 3", "press Start");
            Assert.Contains("Marco: HP 10/10\n", player.Screen);
            player.Restart();
            // The boss's enemies appear on Continue, so they were saved with the start.
            Assert.Contains("Turn 1\n  Tani Oh (boss): HP 20/20\n  Rebel Soldier: HP 4/4\n  Rebel Soldier: HP 4/4\n", player.Do("press Continue"));
        }

        [Fact]
        public void AMissionLostDoesNotComeBackOnContinue_TheRunsEndDoes()
        {
            Session player = ToMap();
            player.Do("pick Nodes 1", "press Start", "turn", "defeat");
            player.AssertState("EndRun");
            player.Restart();
            player.Do("press Continue");
            player.AssertState("EndRun"); // the run lost, as saved
            // The defeat is saved as EndRun, and the loss counts once for the way.
            Assert.Equal(1, Shared<MacroData>().GetCampaignLosses("Desert Way")); // counted once: saved as the next run starts
        }

        [Fact]
        public void TheSavedMapComesBackAsItWasAfterARestart()
        {
            Session player = ModRewardTests.ToModReward();
            player.Do("pick Offers 1", "press Validate", "press Skip", "press Continue");
            player.AssertState("StrategicMap");
            string Nodes() => string.Join("\n", player.Screen.Split('\n').Where(l => l.StartsWith("  Desert ")));
            string before = Nodes();
            Assert.Contains("Desert Town 2A: ", before);
            player.Restart();
            player.Do("press Continue");
            // The map's node lines read the same after a restart.
            Assert.Equal(before, Nodes());
        }

        [Fact]
        public void TheMapOpensTheCurrentRegionsNodesThenOnlyItsBoss()
        {
            Session player = ToMap();
            var controller = player.Host.Scene.Root.transform.GetComponentInChildren<MissionSelectionController>(true);
            var nodes = new List<StrategicMapNode>();
            controller.FillNodes(nodes);
            // Select refuses a node of another region and the boss before it is triggered.
            Assert.False(controller.Select(nodes.First(n => n.UniqueId == "2A")));
            Assert.False(controller.Select(nodes.First(n => n.UniqueId == "1Boss")));

            player.Do("pick Nodes 1", "press Start", "press Skip Mission", "press Continue");
            // A visited node is disabled.
            Assert.Contains("[1B] (disabled)", player.Screen);
            player.Do("pick Nodes 0", "press Start", "press Skip Mission", "press Continue", "pick Choices 0", "press Validate");
            player.Do("pick Inventory 0 Take", "press Validate", "press Refuse");
            // A second win plus the inventory step triggers the boss, which closes the other nodes
            // and opens 1Boss.
            Assert.True(Shared<IsRegionBossTriggeredCondition>().IsValid());
            Assert.Contains("  [1C] (disabled)\n", player.Screen);
            Assert.Contains("  [1Boss]\n", player.Screen);
            Assert.Contains("admin: Trigger Boss", player.Screen);

            player.Do("pick Nodes 3", "press Start", "press Skip Mission");
            // Winning the boss completes region 0 and counts one boss kill.
            Assert.True(Shared<CampaignRunData>().IsRegionComplete(0));
            Assert.Equal(1, Shared<MacroData>().GetCampaignRegionKillBoss("Desert Way", 0));
        }

        [Fact]
        public void ARandomSeedRebuildsTheMapAndKeepsItsVisits()
        {
            Session player = ToMap();
            var context = Shared<StrategicMapContext>();
            int seed = context.GetRandomSeed();
            player.Do("pick Nodes 1", "press Start", "press Skip Mission", "press Continue", "press Random Seed");
            // Random Seed changes the seed; after Reload, the visited node and the win count are
            // kept.
            Assert.NotEqual(seed, context.GetRandomSeed());
            player.Do("press Reload");
            Assert.True(context.IsVisited(player.Host.Scene.Root.transform.GetComponentsInChildren<StrategicMapNode>(true).First(n => n.UniqueId == "1B")));
            Assert.Equal(1, Shared<CampaignRunData>().GetCurrentRegionMissionWinCount());
        }

        [Fact]
        public void TheMapShowsWhatItsAdminDoes_RandomSeedUnblockAllAndTheMissionSelectorsInput()
        {
            Session player = ToMap();
            // A fixed seed, then each node's mission id is checked against what the screen shows.
            UnityEngine.Random.InitState(7);
            player.Do("press Random Seed");
            var picked = new SPickedMission();
            foreach (StrategicMapNode node in player.Host.Scene.Root.transform.GetComponentsInChildren<StrategicMapNode>())
            {
                node.GetMission(ref picked);
                Assert.Contains($" {node.UniqueId}: {picked.mission.UniqueId}", player.Screen);
            }
            Assert.Contains("  [1Boss] (disabled)\n", player.Screen);
            // Unblock all makes the disabled boss node pressable.
            player.Do("press Unblock all", "press 1Boss");
            player.AssertState("MissionPreview");

            player = ToMap();
            // The mission selector lists the missions, and pressing one opens its preview.
            Assert.Contains("  admin: 1. DesertTown (page 1/1)\n", player.Do("input MissionSelector"));
            Assert.Contains("Mission: Tani Oh\n", player.Do("press Tani Oh"));
            player.AssertState("MissionPreview");
        }

        [Fact]
        public void WinRegionWinsTheBossOfTheRegionTheMapStandsIn_TheTownsCompletesTheWay_TheNextMapHasItsBossesOnTheirNodes()
        {
            Session player = ToMap();
            // The first Win Region wins only the region boss, with no popup. The second completes
            // the town, shows the achievement and counts a way win.
            Assert.DoesNotContain("Town Cleared", player.Do("press Win Region"));
            using (Shared<CampaignRunData>().PoolMissionsWin(out List<string> won)) Assert.Equal(new[] { "Tani Oh" }, won);
            Assert.Contains("achievement popup: Town Cleared", player.Do("press Continue", "press Win Region"));
            player.Do("press Continue");
            player.AssertState("WaySelection");
            Assert.Equal(1, Shared<MacroData>().GetCampaignWins("Desert Way"));

            player.Do("pick Ways 2", "press Go"); // the map's nodes, made the boss's by Win Region, get their own types back
            Assert.Contains("  Rebel Fortress 1Boss: General Morden ", player.Screen);
            Assert.Matches(@"\n  Rebel Fortress 1A: [^\n]+ \[entry\] \[open\]\n", player.Screen);
        }

        [Fact]
        public void AfterUnblockAllANodeWithNoMissionCantBePressed_TheOthersPreviewAndStart()
        {
            var player = new Session();
            player.Do("press NewGame");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            player.Do("press Unblock all", "pick Ways 2", "press Go", "press Unblock all");
            // Takes the first node with no mission; pressing it is refused and leaves the state on
            // StrategicMap.
            string line = player.Screen.Split('\n').First(l => l.EndsWith(": (no mission)"));
            string node = line.Substring(0, line.IndexOf(':')).Split(' ').Last();
            Assert.Equal($"button {node} can't be pressed now", player.Do("press " + node).Trim());
            Assert.Equal("StrategicMap", player.State);
            player.Do("press 1Boss", "press Start");
            player.AssertState("Mission");
        }

        [Fact]
        public void ObjectiveRewardsAreGivenByTheirStatus()
        {
            ToMap();
            ObjectivesContext objectives = Shared<ObjectivesContext>();
            MissionSheet mission = Shared<MissionsTable>().GetSheet("Oasis Raid");
            var rewards = new List<MissionReward>();

            // Completed primary with failed secondary gives the primary's coins only, and the
            // no-secondary condition holds. The reverse gives only the secondary's crate.
            objectives.AdminResetObjectiveContext(mission, EObjectiveStatus.Completed, EObjectiveStatus.Failed);
            objectives.FillRewards(rewards);
            Assert.Equal(new[] { "Coins" }, rewards.Select(r => r.name));
            Assert.True(Shared<NoSecondaryRewardCondition>().IsValid());

            objectives.SetStatuses(EObjectiveStatus.Failed, EObjectiveStatus.Completed);
            rewards.Clear();
            objectives.FillRewards(rewards);
            Assert.Equal(new[] { "Ammo Crate" }, rewards.Select(r => r.name));
            Assert.False(Shared<NoSecondaryRewardCondition>().IsValid());
        }

        [Fact]
        public void AWonMissionsSecondaryObjectiveIsDecidedByWhatItRecorded_APrisonerRescued_NoUnitDown()
        {
            Session player = ToMap();
            // A 10-damage hit on the 10-HP unit downs it, so "Lose no one" fails.
            player.Do("pick Nodes 0", "press Start", "attack Rebel Soldier > Marco 10", "press Skip Mission");
            Assert.Contains("Secondary objective: Lose no one - Failed\n", player.Screen);
            Assert.True(Shared<NoSecondaryRewardCondition>().IsValid());

            player = ToMap();
            player.Do("pick Nodes 1", "press Start", "press Skip Mission");
            Assert.Contains("Secondary objective: Rescue a prisoner - Failed\n  Rewards earned:\n  Coins x150\n", player.Screen);
            player.Do("press Continue");
            FirstChoicesToMap(player);
            player.Do("pick Nodes 2", "press Start", "press Skip Mission");
            Assert.Contains("Secondary objective: Lose no one - Completed\n  Rewards earned:\n  Scientist's Medals x2\n  Outpost Medal x1\n", player.Screen);
            // The failed mark from the first result is gone once its screen has closed.
            Assert.DoesNotContain("SecondaryObjective failed", player.Screen); // the first result's mark, hidden as its screen closed
            Assert.False(Shared<NoSecondaryRewardCondition>().IsValid());
        }

        [Fact]
        public void TheAlertRisesByMissionAndGoesUpALevelAtItsThreshold()
        {
            ToMap();
            AlertLevelContext alert = Shared<AlertLevelContext>();
            var reward = Shared<ApplyMissionReward>();
            // The mission adds 7 points. The first level up leaves 4, the second leaves level 2
            // with 0, and a third is refused.
            reward.ApplyAlert(Shared<MissionsTable>().GetSheet("Tani Oh"));
            Assert.Equal(7, alert.Points);
            Assert.True(reward.TryLevelUpAlert(out _));
            Assert.Equal((1, 4), (alert.Level, alert.Points));
            Assert.True(reward.TryLevelUpAlert(out _));
            Assert.False(reward.TryLevelUpAlert(out _));
            Assert.Equal((2, 0), (alert.Level, alert.Points));
            // Removing 1 from 0 points leaves 0.
            alert.Remove(1);
            Assert.Equal(0, alert.Points);
        }

        [Theory]
        [InlineData(false, 5)]
        [InlineData(true, 0)]
        public void XpGainedWaitsForTheResultAndAFallenUnitsIsKeptOnlyIfAllowed(bool unitsMustBeAlive, int gained)
        {
            Session player = ToMap();
            Shared<ExperienceConfiguration>().Set("_unitsMustBeAlive", unitsMustBeAlive);
            player.Do("pick Nodes 1", "press Start", "rescue Marco");
            // The unit is marked fallen before the skip; if units must be alive, it gains 0
            // instead of 5.
            Shared<Rentetor.ValleLia.TacticMap.CharacterParty>().AllInstances[0].Alive = false;
            player.Do("press Skip Mission");
            var party = Shared<PartySaveData>();
            // The gain waits as XP gain on the result screen and moves into total XP on Continue.
            Assert.Equal((gained, 0), (party.GetXpGain(0), party.GetTotalXP(0)));
            player.Do("press Continue");
            Assert.Equal((0, gained), (party.GetXpGain(0), party.GetTotalXP(0)));
        }
    }
}
