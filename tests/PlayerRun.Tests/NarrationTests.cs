/*
 * Checks the run's narration through scripted sessions: dialog conditions that become valid when a
 * boss, region or run is won and that survive a restart through the saved narration file, the
 * lines shown on mission nodes and on the strategic map, the radio intermission after a region,
 * and the story progress bar. Each test drives a Session with text commands and reads its rendered
 * screen, while the Condition and Profile helpers read condition assets and the narration save
 * data directly. Several tests start from ModRewardTests.ToModReward or MissionTests.ToMap, so
 * they rely on those helpers reaching their states first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayerRun.Host;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Xunit;
using static Rentetor.Tools.Extensions.EnumeratorForeachExtensions;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 24 and 25: dialog conditions kept and restored, the mission lines, the intermission radio and its reads, the story's steps.</summary>
    public class NarrationTests
    {
        private static T Shared<T>() where T : UnityEngine.ScriptableObject => Wiring.Shared<T>();

        /// <summary>
        /// Single throws unless exactly one condition asset has the name, so a missing or
        /// duplicated condition fails the test at this lookup.
        /// </summary>
        private static SavableDialogCondition Condition(string name) => Wiring.AllAssets().OfType<SavableDialogCondition>().Single(c => c.name == name);

        /// <summary>
        /// Reads the save asset's private _narration field, which answers which dialogs were read
        /// and how many times.
        /// </summary>
        private static NarrationSaveData Profile(Session player) => player.Host.Scene.Assets.Save.Get<NarrationSaveData>("_narration");

        [Fact]
        public void Job24_ABeatenBossIsKeptWithItsAchievementOverARestart()
        {
            Session player = MissionTests.ToMap();
            Assert.False(Condition("Boss Slayer").Valid);
            // Winning the region is enough to make the boss condition valid.
            player.Do("press Win Region", "press Continue");
            Assert.True(Condition("Boss Slayer").Valid);
            // The condition is written as an entry of a Narration.json found anywhere under the
            // session folder, and the achievement as one line of achievements.txt.
            Assert.Contains("{\"conditionId\":\"Boss Slayer\"}", File.ReadAllText(Directory.GetFiles(player.Folder, "Narration.json", SearchOption.AllDirectories)[0]));
            Assert.Equal("BOSS_SLAYER\n", File.ReadAllText(Path.Combine(player.Folder, "achievements.txt")));

            // After the restart the condition must still hold.
            player.Restart();
            Assert.True(Condition("Boss Slayer").Valid);
        }

        [Fact]
        public void ABossFightCountsForBossSlayerOnceWon()
        {
            Session player = MissionTests.ToMap();
            MissionTests.Play(player, "Oasis Raid");
            // Hitting the boss and ending the turn is not enough for the condition, as the next
            // assertion checks.
            player.Do("press Unblock all", "press 1Boss", "press Start", "attack Marco > Tani Oh 3", "turn");
            Assert.False(Condition("Boss Slayer").Valid);
            // Skipping the mission counts as winning it, which marks Boss Slayer and writes the
            // achievement.
            player.Do("press Skip Mission");
            Assert.True(Condition("Boss Slayer").Valid);
            Assert.Equal("BOSS_SLAYER\n", File.ReadAllText(Path.Combine(player.Folder, "achievements.txt")));
        }

        [Fact]
        public void Job25_TheIntermissionPlaysALinePerPassIsReadOnceCountedAndNotOfferedAgain()
        {
            Session player = ModRewardTests.ToModReward();
            // Refusing the mod reward opens the radio intermission for the outskirts.
            player.Do("press Refuse");
            player.AssertState("Radio");
            Assert.Contains("  Marco\n  The outskirts are ours.\n", player.Screen);
            Assert.Matches("  Radio waves: [0-9] [0-9] [0-9]\n", player.Screen); // moving while the line shows
            Assert.DoesNotContain("Radio waves: 5 5 5", player.Screen);
            // Each Pass moves to the next line; three in all close the radio and lead to the
            // Outpost.
            Assert.Contains("  Margaret\n  Good work. The town is next.\n", player.Do("input Pass"));
            player.Do("input Pass", "input Pass");
            player.AssertState("Outpost");
            // Playing it through marks intermission_1 read with a count of 1 and sets the view
            // count for Desert Way at index 0 to 1.
            Assert.True(Profile(player).IsDialogReaded("intermission_1", out int reads));
            Assert.Equal(1, reads);
            Assert.Equal(1, Shared<MacroData>().GetDialogIntermissionViewCount("Desert Way", 0));
            Assert.True(player.Host.Scene.Content.Intermissions.TryGetValidDialog(out Dialog next)); // seen once: only the second line is offered
            Assert.Equal("intermission_2", next.uniqueId);
        }

        [Fact]
        public void Job25_TheOutskirtsIntermissionSeenInARunPlaysItsSecondLineInTheNext()
        {
            Session player = ModRewardTests.ToModReward();
            // Finishes the first intermission, then loses the run and goes back to the front end.
            player.Do("press Refuse", "input Pass", "input Pass", "input Pass", "press Continue", "press Lose Run", "press Continue");
            // Starts a second run and wins its boss; the loop after this takes the first choice on
            // each LevelUp screen, however many come, so the session reaches the mod reward.
            player.Do("press Join", "press Start", "pick Ways 0", "press Go", "input Pass", "press Unblock all", "press 1Boss", "press Start", "press Skip Mission", "press Continue");
            while (player.State == "LevelUp") player.Do("pick Choices 0", "press Validate");
            player.Do("press Refuse");
            player.AssertState("Radio");
            // Having seen the first line in the previous run, the radio now plays the second one.
            Assert.Contains("  Margaret\n  The outskirts again? You know the way to the town by now.\n", player.Screen);
            player.Do("input Pass");
            Assert.True(Profile(player).IsDialogReaded("intermission_2", out _));
            // The Desert Way count carries over from the first run, going from 1 to 2.
            Assert.Equal(2, Shared<MacroData>().GetDialogIntermissionViewCount("Desert Way", 0));
        }

        [Fact]
        public void SkippingTheRadioClosesItUnreadAndAMissionsLineIsTheSameForItsNodeAndNoneUntagged()
        {
            Session player = ModRewardTests.ToModReward();
            // Skip closes the radio straight to the outpost and leaves intermission_1 unread.
            player.Do("press Refuse", "press Skip");
            player.AssertState("Outpost");
            Assert.False(Profile(player).IsDialogReaded("intermission_1", out _));

            player = MissionTests.ToMap();
            // Takes the node label from the map line naming Oasis Raid: for a line like "  A B:
            // Oasis Raid ...", the text before the colon is "  A B" and its last word "B" is the
            // node.
            string node = player.Screen.Split('\n').First(l => l.Contains(": Oasis Raid ")).Split(':')[0].Split(' ').Last();
            // Pressing the node shows its preview, whose second line is the mission's spoken line.
            string line = player.Do("press " + node).Split('\n')[1];
            Assert.Matches("^  (Marco|Eri): ", line);
            player.Restart();
            // After a restart the same node gives the same line, so the line stays bound to its
            // node.
            Assert.Equal(line, player.Do("press Continue", "press " + node).Split('\n')[1]);

            // The transition is run by hand with Town Sweep as the current mission; after the wait
            // its line controller is inactive, as that mission has no tagged line.
            var lineTransition = player.Host.Scene.Root.GetComponentsInChildren<MissionDialogTransition>(true).Single();
            Shared<MissionSheetReference>().SetObject(player.Host.Scene.Content.Missions["Town Sweep"]);
            lineTransition.Run().Foreach();
            player.Do("wait 20");
            Assert.False(lineTransition.Get<DialogLineCharacterController>("_controller").gameObject.activeSelf);
        }

        [Fact]
        public void MargaretsWelcomeLeavesTheSpeechBubbleWithItsMission()
        {
            Session player = MissionTests.ToMap();
            // The welcome shows when the first mission starts.
            Assert.Contains("  Margaret, through Marco: Welcome to the field.", player.Do("pick Nodes 1", "press Start"));
            player.Do("press Skip Mission", "press Continue");
            player.AssertState("StrategicMap");
            player.Do("pick Nodes 2", "press Start");
            player.AssertState("Mission");
            // The second mission's screen has no trace of the first one's bubble.
            Assert.DoesNotContain("Welcome to the field", player.Screen);
        }

        [Fact]
        public void TheStoryStepShowsOnlyForRegionsWonInTheSequencesOrder()
        {
            Session player = MissionTests.ToMap();
            MissionTests.Play(player, "Rescue the Scientist");
            MissionTests.FirstChoicesToMap(player);
            player.Do("press Win Region", "press Continue");
            // Winning the region after the scientist mission shows step 0 of 2 with the bar at 0%,
            // plus the region's story lines.
            Assert.Contains("Story step 0 of 2\n  StoryBar: 0%\n", player.Screen);
            Assert.Contains("Margaret: The story goes on in this region.", player.Screen);
            Assert.Contains("Margaret: The scientist spoke of documents in this town.", player.Screen);
            Assert.DoesNotContain("lost the scientist's trail", player.Screen);
            Assert.Contains("  Margaret\n  HQ here. Pick your next target.\n", player.Screen); // the map's radio line
            Assert.Matches(@"\n  Desert Town 2\w+: Secret Documents - [^\n]+ \[narrative\] \[open\]\n", player.Screen); // the town drawn as the run reached it
            // The told condition stays false until the story mission is played.
            Assert.False(Condition("Desert story told").Valid);
            MissionTests.Play(player, "Secret Documents");
            MissionTests.FirstChoicesToMap(player);
            // Each story mission moves the bar by half: one of two steps gives 50%.
            Assert.Contains("Story step 1 of 2\n  StoryBar: 50%\n  Find the secret documents in the town.\n", player.Screen);
            Assert.True(Condition("Desert story told").Valid); // Tarma's "The documents"
            player.Do("press Win Region", "press Continue", "pick Ways 2", "press Go"); // the Desert Way won: the story told, on to the final way
            player.AssertState("StrategicMap");
            Assert.DoesNotContain("documents in this town", player.Screen);

            // A new run that wins the region without the scientist mission shows no step and gets
            // the lost-trail line instead.
            player = MissionTests.ToMap();
            Assert.Contains("Margaret: The story starts in these parts, with a scientist held here.", player.Screen);
            player.Do("press Win Region", "press Continue");
            player.AssertState("StrategicMap");
            Assert.DoesNotContain("Story step", player.Screen);
            Assert.DoesNotContain("The story goes on", player.Screen);
            Assert.Contains("Margaret: We lost the scientist's trail. The story waits for another run.", player.Screen);
            Assert.DoesNotContain("documents in this town", player.Screen);
        }

        [Fact]
        public void Job24_ANodesAndAMapsLinesShowByTheirConditions_AMinibossBeatenHasItsRadioLine_AFullRunWonIsMet()
        {
            Session player = MissionTests.ToMap();
            // Finds the mission's node as above, presses it and returns the preview screen.
            string Preview(string mission) => player.Do("press " + player.Screen.Split('\n').First(l => l.Contains(": " + mission + " ")).Split(':')[0].Split(' ').Last());
            // No miniboss line shows on this first map.
            Assert.DoesNotContain("miniboss", player.Screen);
            Assert.Contains("Margaret: This one matters for the story.", Preview("Rescue the Scientist"));
            Assert.DoesNotContain("miniboss", player.Screen);

            player = new Session();
            player.Do("press NewGame");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            // A new one-character run takes way 1 to reach a map holding a miniboss.
            player.Do("press Unblock all", "pick Ways 1", "press Go", "press Skip");
            Assert.Contains("Margaret: A miniboss holds a node of this map.", player.Screen);
            Assert.Contains("Margaret: A miniboss leads this one.", Preview("Canopy Watch"));
            Assert.DoesNotContain("matters for the story", player.Screen);
            // Winning the miniboss mission opens the radio with its line; once skipped, no
            // miniboss line is left on the map.
            player.Do("press Start", "press Skip Mission", "press Continue");
            player.AssertState("Radio");
            Assert.Contains("  Margaret\n  That miniboss won't bother us again.\n", player.Screen);
            player.Do("press Skip");
            player.AssertState("StrategicMap");
            Assert.DoesNotContain("miniboss", player.Screen);

            player = new Session();
            player.Do("press NewGame");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            // Way 2 leads to the final way, where winning the run makes Final way won valid.
            player.Do("press Unblock all", "pick Ways 2", "press Go");
            Assert.False(Condition("Final way won").Valid);
            player.Do("press Win Run");
            Assert.True(Condition("Final way won").Valid); // the full run's final at its first level (not the one before it, none)
        }

        [Fact]
        public void Job24_ALineShowsWhileItsConditionHolds_TarmaAtTheWheel_TheStoryInTheRegionUnderWay()
        {
            var player = new Session();
            // Picking the third character puts Tarma in the party, whose line shows on the first
            // screen of the run.
            player.Do("press NewGame", "pick Characters 2", "press Join", "press Start");
            Assert.Contains("  Tarma\n  Tarma: Hands off the wheel, this engine is mine.\n", player.Screen);
            player.Do("pick Ways 0", "press Go");
            // Taking way 0 shows the line for the story under way in that region.
            Assert.Contains("Margaret: The story goes on in this region.", player.Screen);
        }
    }
}
