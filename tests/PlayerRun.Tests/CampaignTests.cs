/*
 * Walks a Session from a new game to way selection and on to the strategic map, checking the ways
 * listed, the JSON written under Profile0 and the map nodes printed. Some cases set progress
 * straight on shared assets (MacroData, FullRunData, campaign conditions) and then rerun the
 * selection init transitions through InitWays, so the lists are recomputed without replaying a
 * run. Maps builds the strategic map once per seed through MissionSelectionController, with
 * StrategicMapContext cleared and MapRandom reseeded each time, so that builds from the same seeds
 * can be compared.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayerRun.Host;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Campaign;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.StrategicMap;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 5 and 8: a way picked after team selection is selected and its strategic map built.</summary>
    public class CampaignTests
    {
        /// <summary>
        /// Gives the first asset of type T with exactly that name; First throws
        /// InvalidOperationException when none matches, failing the case at once.
        /// </summary>
        private static T Named<T>(string name) where T : UnityEngine.Object => Wiring.AllAssets().OfType<T>().First(a => a.name == name);

        /// <summary>
        /// Leaves the player on way selection with only Marco in the team, no way picked yet.
        /// </summary>
        private static Session ToWaySelection()
        {
            var player = new Session();
            player.Do("press NewGame");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            return player;
        }

        /// <summary>The map's lines (REGION NODE: MISSION ...), as the host prints them.</summary>
        private static string[] Nodes(string screen) => screen.Split('\n').Where(l => l.StartsWith("  ") && l.Contains(": ") && l.Contains(" - ") && !l.StartsWith("  admin:")).ToArray();

        /// <summary>Enters way selection again, as Continue does without a selected campaign.</summary>
        private static void InitWays(Session player)
        {
            // The campaign transition is started before the way transition; the callers read the
            // lists only after RunUntilIdle has advanced both.
            foreach (TransitionView transition in new TransitionView[] { player.Host.Scene.Root.transform.GetComponentInChildren<CampaingSelectionInitTransition>(true),
                         player.Host.Scene.Root.transform.GetComponentInChildren<WaySelectionInitTransition>(true) })
                player.Host.Flow.StartCoroutine(transition.Run());
            player.Host.RunUntilIdle();
        }

        [Fact]
        public void Job5_APickedOpenWayIsSelectedAndSaved()
        {
            Session player = ToWaySelection();
            Assert.Contains("Driver:\n  Marco\n", player.Screen);
            Assert.Contains("  Desert Way\n  2 Regions\n  (open)\n  (unlocked)\n", player.Screen);
            Assert.Contains("  Jungle Way\n  2 Regions\n  [Entry(Clone)]\n  Final Way\n  1 Region\n  (final)\n", player.Screen);
            // With no way picked, Go is refused outright.
            Assert.Equal("button Go can't be pressed now\n", player.Do("press Go"));
            player.Do("pick Ways 1");
            // A way that is listed but not open can be picked, yet it leaves Go disabled.
            Assert.Contains("[Go] (disabled)", player.Screen); // the Jungle Way is not open yet

            player.Do("pick Ways 0");
            Assert.Contains("  Desert Way\n  1\n  Sand, scorpions and rebel outposts\n  2 regions to cross\n", player.Screen);
            player.Do("press Go");
            player.AssertState("StrategicMap");
            // Go saves the pick: Campaign.json under Profile0 names the Desert Way.
            Assert.Contains("\"campaignId\":\"Desert Way\"", File.ReadAllText(Path.Combine(player.Folder, "Profile0", "Campaign.json")));
        }

        [Fact]
        public void Job5_AWayTakenCountsATry_ItShowsVisitedWithItsStats()
        {
            Session player = ToWaySelection();
            Assert.DoesNotContain("(visited)", player.Screen);
            // A lost run, then back through Continue, Join and Start to the same way.
            player.Do("pick Ways 0", "press Go", "press Lose Run", "press Continue", "press Join", "press Start", "pick Ways 0");
            Assert.Contains("  Desert Way\n  2 Regions\n  (visited)\n", player.Screen);
            // The way's stats read 0 wins, 1 loss and 1 try, matching the _triesCount of 1 in
            // Macro.json.
            Assert.Contains("Wins, losses, tries:\n  0\n  1\n  1\n", player.Screen);
            Assert.Contains("\"_triesCount\":1", File.ReadAllText(Path.Combine(player.Folder, "Profile0", "Macro.json")));
        }

        [Fact]
        public void Job5_AdminUnblockAllOpensEveryWay()
        {
            Session player = ToWaySelection();
            player.Do("press Unblock all");
            Assert.Contains("[Go]\n", player.Screen); // the last campaign, the final way, is picked
            player.Do("pick Ways 1", "press Go");
            player.AssertState("Radio"); // the Jungle Way's intro, as its map opens
            Assert.Contains("  Margaret\n  The jungle hides the rebels. Watch the trees.\n", player.Screen);
            // Pass ends the radio intro, after which the map prints its nodes, with Jungle Edge 1A
            // among them.
            Assert.Contains("Jungle Edge 1A: ", player.Do("input Pass"));
        }

        [Fact]
        public void Job5_AWaysRegionsShowTheirIconsAndBossFlags_ItsEndAndALossLastTimeHaveTheirRadioLines()
        {
            // Morden's node picked: his region's boss fought. Won, the way's end plays on the radio before the run's end.
            Session player = CombatTests.ToMorden(forceTrueEnding: false);
            player.Do("press Skip Mission", "press Continue");
            while (player.State != "Radio") player.Do(player.State == "MedalReward" ? "pick Choices 0" : "wait 1", "press Validate");
            Assert.Contains("  This way is clear. Pick the next one.\n", player.Screen);
            // Pass ends the way's radio line and reaches the run's victory.
            Assert.Contains("Victory: the run is won!", player.Do("input Pass"));

            // Lost: the next run's way selection shows the boss fought, then beaten; the way picked again, its loss is recalled.
            player = CombatTests.ToMorden(forceTrueEnding: false);
            player.Do("press Lose Run", "press Continue", "press Join", "press Start");
            // Unblock all at way selection reveals the Final Way with its boss fought but not yet
            // beaten.
            Assert.Contains("  Final Way\n  0\n  Storm the rebel fortress\n", player.Do("press Unblock all"));
            Assert.Contains("  Regions:\n  sprite: Rebel Fortress\n  (boss fought)\n  [NextUnlock]", player.Screen);
            // The boss kill is written straight into MacroData for region 0 of the Final Way;
            // Host.Screen() re-renders without a command, showing the cleared sprite and
            // (completed).
            Wiring.Shared<MacroData>().IncrementCampaignRegionBossKill("Final Way", 0);
            Assert.Contains("  Regions:\n  sprite: Rebel Fortress cleared\n  (boss fought)\n  (completed)\n", player.Host.Screen());
            // Picking the way lost last time plays its reminder on the radio.
            Assert.Contains("  This way beat us last time. Not again.\n", player.Do("press Go"));
            player.AssertState("Radio");
        }

        [Fact]
        public void Job8_TheMapIsBuiltFromItsSavedSeed()
        {
            Session player = ToWaySelection();
            // Nodes keeps only the map's node lines; the Desert Way's map has eight.
            string[] nodes = Nodes(player.Do("pick Ways 0", "press Go"));
            Assert.Equal(8, nodes.Length);
            Assert.Single(nodes, n => n.Contains("Rescue the Scientist") && n.Contains("[narrative]"));
            // The narrative sequence shows only its first step, and the Secret Documents mission
            // is not yet on the map.
            Assert.DoesNotContain(nodes, n => n.Contains("Secret Documents")); // the sequence's next step, not yet

            player.Restart();
            // After Restart, Continue rebuilds the map, and the same eight lines in the same order
            // show it was built again from the saved seed.
            player.Do("press Continue");
            player.AssertState("StrategicMap");
            Assert.Equal(nodes, Nodes(player.Screen));
        }

        [Fact]
        public void EachStartSeedsItsOwnMap()
        {
            string MapSeed()
            {
                // Both sessions are made with seed: null; their serialized map random states must
                // differ.
                var player = new Session(seed: null);
                player.Do("press NewGame");
                FrontEndJobTests.StartRunWithOneCharacter(player);
                player.Do("pick Ways 0", "press Go");
                return player.Host.Scene.Assets.MapRandom.Serialize();
            }
            Assert.NotEqual(MapSeed(), MapSeed());
        }

        [Fact]
        public void ContinueGoesToWaySelectionUntilAWayIsSelected()
        {
            Session player = ToWaySelection();
            // Back leaves way selection without a pick, so after the restart Continue lands there
            // again, with Marco still the team.
            player.Do("press Back");
            player.Restart();
            player.Do("press Continue");
            player.AssertState("WaySelection");
            Assert.Contains("Marco\n", player.Screen);
        }

        [Fact]
        public void TheWaysOfferedFollowBossesBeatenAndCompletedWays()
        {
            Session player = ToWaySelection();
            var available = Named<CampaignSheetList>("AvailableWays");
            // At first only the Desert Way is available.
            Assert.Equal(new[] { "Desert Way" }, available.GetValue.Select(w => w.name));

            // Validate marks the condition met directly; InitWays then recomputes AvailableWays,
            // which grows to two.
            Named<FirstRunCampaignCondition>("RegionOneBossBeaten").Validate();
            InitWays(player);
            Assert.Equal(new[] { "Desert Way", "Jungle Way" }, available.GetValue.Select(w => w.name));

            // A way done: it stays listed, and the final way opens beside the other one.
            Wiring.Shared<FullRunData>().PushCompletedCampaignRun(new CampaignRunData.Data { campaignId = "Desert Way" });
            // PushCompletedCampaignRun records the Desert Way as done before the lists are
            // rebuilt.
            InitWays(player);
            Assert.Equal(new[] { "Desert Way", "Jungle Way", "Final Way" }, Named<CampaignSheetList>("Ways").GetValue.Select(w => w.name));
            // AvailableWays drops the done way while Ways keeps all three, and the screen marks it
            // (completed).
            Assert.Equal(new[] { "Jungle Way", "Final Way" }, available.GetValue.Select(w => w.name));
            Assert.Contains("  Desert Way\n  2 Regions\n  (completed)\n", player.Host.Screen());
        }

        [Fact]
        public void CampaignsUnlockInOrder_TheLastUnlockedIsPicked_NextUnlockShowsTheNextOne()
        {
            Session player = ToWaySelection();
            var unlocked = Named<CampaignSheetList>("UnlockedCampaigns");
            Assert.Equal(new[] { "Desert Way" }, unlocked.GetValue.Select(w => w.name));
            // NextUnlock previews the way that unlocks next, the Jungle Way.
            Assert.Contains("  Jungle Way\n  0\n  Rivers", player.Do("press NextUnlock"));

            Wiring.Shared<MacroData>().SetCampaignCompleted("Desert Way");
            // Only the campaign init transition is rerun, after SetCampaignCompleted.
            player.Host.Flow.StartCoroutine(player.Host.Scene.Root.transform.GetComponentInChildren<CampaingSelectionInitTransition>(true).Run());
            player.Host.RunUntilIdle();
            Assert.Equal(new[] { "Desert Way", "Jungle Way" }, unlocked.GetValue.Select(w => w.name));
            // SelectedWay now points at the Jungle Way, the last one unlocked, and NextUnlock
            // moves on to the Final Way.
            Assert.Equal("Jungle Way", Named<CampaignSheetReference>("SelectedWay").Object.name);
            Assert.Contains("  Final Way\n  0\n  Storm", player.Do("press NextUnlock"));
        }

        /// <summary>The region computers, over map seeds: the nodes each seed builds.</summary>
        private static List<Dictionary<string, SPickedMission>> Maps(Session player, CampaignSheet campaign, int seeds)
        {
            // includeInactive true also finds the controller on an inactive object.
            var controller = player.Host.Scene.Root.transform.GetComponentInChildren<MissionSelectionController>(true);
            var maps = new List<Dictionary<string, SPickedMission>>();
            // Seeds run from 1 to seeds inclusive, so Maps(player, way, 12) builds twelve maps,
            // one for each of seeds 1 to 12; two such calls give lists to compare seed by seed.
            for (int seed = 1; seed <= seeds; seed++)
            {
                // Cleared before every build, so each seed starts from the same shared context,
                // not from what the last seed left in it.
                Wiring.Shared<StrategicMapContext>().Clear();
                player.Host.Scene.Assets.MapRandom.InitSeed(seed);
                controller.SetUpCampaign(campaign);
                var nodes = new List<StrategicMapNode>();
                controller.FillNodes(nodes);
                // Keys join the node id with its flags, as in "1A entry"; ToDictionary throws on a
                // duplicate key, so two nodes with the same id and flags would break the build.
                maps.Add(nodes.ToDictionary(n => n.UniqueId + (n.IsEntry ? " entry" : "") + (n.IsNarrative ? " narrative" : ""), n =>
                {
                    var picked = new SPickedMission();
                    // GetMission fills the new SPickedMission through ref with the mission and its
                    // main and secondary rewards.
                    n.GetMission(ref picked);
                    return picked;
                }));
            }
            return maps;
        }

        [Fact]
        public void RegionComputers_LayoutPoolNarrativeAndRewardOverrides_SameSeedSameMap()
        {
            Session player = ToWaySelection();
            player.Do("pick Ways 0", "press Go");
            GameContent content = player.Host.Scene.Content;
            var maps = Maps(player, content.DesertWay, 12);

            // The layout: the outskirts' entry is one of its two layouts', each drawn by some seed; the town's is its one.
            Assert.Equal(new[] { "1A entry", "1B entry" }, maps.Select(m => m.Keys.First(k => k.StartsWith("1") && k.Contains("entry"))).Distinct().OrderBy(k => k));
            Assert.All(maps, m => Assert.Contains("2A entry", m.Keys));
            // The narrative mission: on a mission node of the outskirts, never the entry; the next step's never spawns.
            Assert.All(maps, m => Assert.Equal("Rescue the Scientist", m.Single(p => p.Key.EndsWith("narrative")).Value.mission.name));
            Assert.All(maps, m => Assert.DoesNotContain(m.Values, p => p.mission?.name == "Secret Documents"));
            // The pool before any boss kill; medals overridden to coins, and then no coins twice.
            Assert.DoesNotContain(maps.SelectMany(m => m.Values), p => p.mission?.name == "Sandworm Nest");
            // && binds tighter than ||, so a node fails when its main reward is a medal, or when
            // both of its rewards are coins.
            Assert.DoesNotContain(maps.SelectMany(m => m.Values), p => p.mainReward == content.Medal || p.secondaryReward == content.Coins && p.mainReward == content.Coins);
            // Twelve fresh builds from the same seeds, flattened to key and mission name per map,
            // must equal the first twelve.
            Assert.Equal(Maps(player, content.DesertWay, 12).Select(m => string.Join(",", m.Select(p => p.Key + p.Value.mission?.name))),
                maps.Select(m => string.Join(",", m.Select(p => p.Key + p.Value.mission?.name))));

            // The outskirts' boss beaten once: its second pool; a boss beaten: medals are given.
            Wiring.Shared<MacroData>().IncrementCampaignRegionBossKill("Desert Way", 0);
            Named<FirstRunCampaignCondition>("BossBeaten").Validate();
            maps = Maps(player, content.DesertWay, 12);
            Assert.Contains(maps.SelectMany(m => m.Values), p => p.mission?.name == "Sandworm Nest");
            Assert.Contains(maps.SelectMany(m => m.Values), p => p.mainReward == content.Medal);
        }
    }
}
