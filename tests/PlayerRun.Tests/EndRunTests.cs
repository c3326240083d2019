/*
 * Drives whole runs through a Session that takes scripted commands such as press, pick, input and
 * wait, and returns the screen text. It then checks how a run ends: the EndRun screen, what is
 * paid into the shared MacroData, the progress.log entry, and the epilogues, credits and start of
 * the next run. ToMap builds the usual starting point, a two-character run on the strategic map.
 * Restart relaunches on the same save folder, which lets tests show that rewards and counts are
 * paid once. Some asserts read or change shared ScriptableObject assets through Wiring to reach
 * values the screen doesn't show.
 */
using System.IO;
using System.Linq;
using PlayerRun.Host;
using Rentetor.ValleLia.Alert;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Campaign;
using Rentetor.ValleLia.PlayerRun.Credits;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.Reinforcement;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 22 and 23: the end of a run, won or lost, its rewards into the meta progression and its reset; the epilogues and credits.</summary>
    public class EndRunTests
    {
        /// <summary>
        /// The tests expect these assets to hold the live run's state: they read values the game
        /// wrote, and edits made here, as in the defeat test, change the running session.
        /// </summary>
        private static T Shared<T>() where T : UnityEngine.ScriptableObject => Wiring.Shared<T>();

        /// <summary>
        /// The whole log is read on each call, so tests either check its last line with EndsWith or
        /// count lines; an end-of-run entry only appears once the next run starts.
        /// </summary>
        private static string Progress(Session player) => File.ReadAllText(Path.Combine(player.Folder, "progress.log"));

        /// <summary>A new run with Marco and Eri on the way picked (the last, the final way, once all are unblocked).</summary>
        private static Session ToMap(bool finalWay)
        {
            var player = new Session();
            // The pick between the two Joins chooses the second character, so the party holds two
            // members; the lost-run test asserts a count of 2.
            player.Do("press NewGame", "press Join", "pick Characters 1", "press Join", "press Start");
            // With finalWay, every way is unblocked and Go is pressed with no pick, which the
            // summary says lands on the final way; otherwise the first way in the list is picked.
            player.Do(finalWay ? "press Unblock all" : "pick Ways 0", "press Go");
            player.AssertState("StrategicMap");
            return player;
        }

        [Fact]
        public void Job22_ALostRunPaysItsCoinsCountsTheLossAndStartsTheNextRunWithWhatItUnlocked()
        {
            Session player = ToMap(finalWay: false);
            // Seeding 1000 coins gives a conversion that is easy to check: the screen shows 1000
            // coins left and +100 credits.
            player.Do("press +1000 Coins", "press Lose Run");
            player.AssertState("EndRun");
            Assert.DoesNotContain("Victory:", player.Screen);
            Assert.Contains("Coins left: 1000\n    +100 credits\n", player.Screen);
            Assert.Contains("Eri\n  medals: 0\n", player.Screen);
            var macro = Shared<MacroData>();
            // Index 0 on the way list is the Desert Way, so its loss count goes from 0 to 1.
            Assert.Equal((100, 1), (macro.Credits, macro.GetCampaignLosses("Desert Way")));
            // The admin's Characters list the team with its stats, no team picked: the party is kept.
            Assert.Contains("admin: Eri\n", player.Do("press Characters"));
            // The second press closes the admin list that the first one opened.
            player.Do("press Characters");
            Assert.Equal(2, player.Host.Scene.Assets.Party.Count);

            player.Do("press Continue");
            player.AssertState("TeamSelection");
            Assert.EndsWith("RunFailed\n", Progress(player)); // reported as the next run starts
            Assert.Contains("Fio is unlocked!\n  Handgun\n  ∞\n  starts with ∞\n  Heavy Machine Gun\n", player.Screen); // her kit's weapons at once
            player.Do("press Back");
            // The lost run left no run to resume, so Continue is disabled on the main menu.
            Assert.Contains("[Continue] (disabled)", player.Screen);
            // Going back to the menu pays nothing again, so credits stay at 100.
            Assert.Equal(100, macro.Credits);

            // This second run joins only the character shown, with no pick, and loses at once.
            player.Do("press NewGame", "press Join", "press Start", "pick Ways 0", "press Go", "press Lose Run", "press Continue");
            Assert.DoesNotContain("Fio is unlocked!", player.Screen); // announced once: the next run unlocked no one
        }

        [Fact]
        public void Job22_AWonRunCountsEachRegionsBossAndPaysTheTokensItShows()
        {
            var player = new Session();
            // Win Region followed by Continue clears the first region before the boss nodes are
            // reached.
            player.Do("press NewGame", "press Join", "pick Characters 1", "press Join", "press Start", "pick Ways 0", "press Go", "press Win Region", "press Continue");
            // Unblocks every node, starts the named boss node, skips the mission and clicks
            // through the choices after it; the joined screen text is returned so callers can
            // search it.
            string WinBoss(string node) => player.Do("press Unblock all", "press " + node, "press Start")
                + player.Do("press Skip Mission", "press Continue", "pick Choices 0", "press Validate", "pick Choices 0", "press Validate", "press Validate", "press Skip");
            WinBoss("2Boss"); // the Desert Way's last boss: the way is won
            player.Restart().Do("press Continue"); // a quit: Continue goes on with way selection, the way counted once
            player.AssertState("WaySelection");
            Assert.Equal(1, Shared<MacroData>().GetCampaignWins("Desert Way"));
            player.Do("pick Ways 2", "press Go");
            string finalBoss = WinBoss("1Boss"); // the final way's boss: the run is won
            Assert.Contains("Room profile: Normal (way won 0 time(s), regions won in the run: 1)", finalBoss); // its spawn, after a way won
            player.AssertState("EndRun");
            Assert.Contains("Margaret: The rebels are beaten.", player.Screen);
            Assert.Contains("Marco\n  medals: 0\n  boss tokens: 6\n  medal tokens: 0\n  tokens: 6\n", player.Screen); // 3 regions, 2 tokens each
            Assert.Contains("alive when region 3's boss fell", player.Screen);
            // Each party member is paid the same 6 tokens, not only the character shown.
            Assert.Equal((6, 6), (Shared<MacroData>().GetToken("Marco"), Shared<MacroData>().GetToken("Eri")));

            player.Do("press Continue"); // a quit during the epilogues: Continue goes back to the end of the run, paid once
            player.Restart().Do("press Continue");
            player.AssertState("EndRun");
            // After the restart Marco still holds 6 tokens and the final way is counted once, so
            // resuming at EndRun pays nothing again.
            Assert.Equal((6, 1), (Shared<MacroData>().GetToken("Marco"), Shared<MacroData>().GetCampaignWins("Final Way")));
            // The first Continue starts the epilogues, the six Validates step through their lines,
            // and the last Continue leaves the credits.
            player.Do("press Continue", "input Validate", "input Validate", "input Validate", "input Validate", "input Validate", "input Validate", "press Continue");
            player.AssertState("TeamSelection");
            Assert.Single(Progress(player).Split('\n'), line => line == "RunCompleted"); // reported once, as the next run starts
        }

        [Fact]
        public void Job22_TheMedalTokensShownAtTheRunsEndArePaid()
        {
            Session player = ToMap(finalWay: false);
            MissionTests.Play(player, "Rescue the Scientist");
            // The second party slot is Eri, so the scientist's medals go to her.
            player.Do("pick Party 1", "press Validate"); // the scientist's two medals to Eri
            MissionTests.FirstChoicesToMap(player);
            player.Do("press Lose Run");
            // Two medals become two medal tokens; no boss fell, so boss tokens stay 0 and the
            // total is 2.
            Assert.Contains("Eri\n  medals: 2\n  boss tokens: 0\n  medal tokens: 2\n  tokens: 2\n", player.Screen);
            // Marco got no medals, so nothing is paid to him.
            Assert.Equal((0, 2), (Shared<MacroData>().GetToken("Marco"), Shared<MacroData>().GetToken("Eri")));
        }

        [Fact]
        public void Job23_AWonRunPlaysTheEpiloguesLineByLineThenTheCreditsAndOpensTheNextDifficulty()
        {
            Session player = ToMap(finalWay: true);
            // The final way was picked, so Win Run ends the whole run with a victory.
            player.Do("press Win Run");
            Assert.Contains("Victory: the run is won!\n", player.Screen);
            Assert.Equal(1, Shared<MacroData>().GetCampaignWins("Final Way"));

            // Each Validate advances one epilogue line; the two characters' epilogues take six
            // steps before Credits.
            Assert.Contains("Marco goes back to the Regular Army.", player.Do("press Continue"));
            Assert.Contains("He keeps the medals in a shoebox.", player.Do("input Validate"));
            player.Do("input Validate");
            Assert.Contains("Eri opens a bar by the sea.", player.Do("input Validate"));
            player.Do("input Validate", "input Validate", "input Validate");
            player.AssertState("Credits");
            Assert.Contains("Metal Slug Tactics\n  Rentetor\n  Programming\n  The player-run team\n  Art\n  The pixel crew\n  Thanks for playing\n", player.Screen);
            // Takes the RectTransform of the first active CreditsCulling in the scene, which holds
            // the scrolling entries.
            var entries = player.Host.Scene.Root.GetComponentsInChildren<CreditsCulling>(false)[0].GetComponent<UnityEngine.RectTransform>();
            entries.anchoredPosition = new UnityEngine.Vector2(0f, -540f); // below the screen, where their scroll starts: hidden
            // Waiting one second lets the culling run, so entries moved off screen leave the
            // screen text.
            Assert.DoesNotContain("Metal Slug Tactics", player.Do("wait 1"));
            player.Do("press Continue");
            player.AssertState("TeamSelection");
            Assert.EndsWith("RunCompleted\n", Progress(player));
            Assert.Contains("  Hard\n  [Entry(Clone)] (disabled)\n  Insane\n  (locked)\n", player.Screen); // won at Normal: Hard opens
        }

        [Fact]
        public void Job23_MarcosEpiloguePlayedAtAWonRunsEndOpensTarmasEntryKeptOverARestart_NotByALostRun()
        {
            // Looks the condition up by name among all assets; Single throws if there are none or
            // more than one.
            SavableDialogCondition Played() => Wiring.AllAssets().OfType<SavableDialogCondition>().Single(c => c.name == "Marco's epilogue played");
            // A lost run in its own session must leave the condition unset.
            ToMap(finalWay: false).Do("press Lose Run", "press Continue");
            Assert.False(Played().Valid);

            Session player = ToMap(finalWay: true);
            player.Do("press Win Run", "press Continue");
            SavableDialogCondition played = Played();
            Assert.False(played.Valid); // his epilogue shows: not played through yet
            player.Do("input Validate", "input Validate", "input Validate", "input Validate", "input Validate", "input Validate");
            player.AssertState("Credits");
            // The condition turns valid once the last epilogue line is validated, before the
            // credits are left.
            Assert.True(played.Valid);
            player.Do("press Continue");
            // The condition is saved to a Narration.json somewhere under the save folder, found by
            // recursive search; the first match is read.
            Assert.Contains("{\"conditionId\":\"Marco's epilogue played\"}", File.ReadAllText(Directory.GetFiles(player.Folder, "Narration.json", SearchOption.AllDirectories)[0]));

            // After the restart the condition comes only from the save, and it unlocks arc 25 for
            // the third character.
            player.Restart().Do("press Barracks", "pick Characters 2", "pick Arc 25");
            player.AssertState("StoryArcDialog");
            Assert.Contains("  Tarma\n  Marco went home after the war. His tank is mine now.\n", player.Screen);
        }

        [Fact]
        public void ARunIsWonOnlyOnTheFinalWayAndLostAtTheHighestAlertOrWithNoReinforcementLeft()
        {
            Session player = ToMap(finalWay: false);
            var campaign = Shared<CampaignRunData>();
            // Victory is forced on a Desert Way run, which is not the final way, so the end-run
            // victory check stays false.
            campaign.DebugForceVictory();
            Assert.False(Shared<VictoryEndRunCondition>().IsValid()); // the Desert Way won: the run goes on

            var defeat = Shared<DefeatEndRunCondition>();
            // A fresh run still has its reinforcements and a low alert, so it is not defeated.
            Assert.False(defeat.IsValid());
            var reinforcements = Shared<ReinforcementContext>();
            // Removing the maximum number of points leaves no reinforcement, which counts as a
            // defeat.
            reinforcements.Remove(reinforcements.MaxPoints);
            Assert.True(defeat.IsValid());
            reinforcements.Clear();
            var alert = Shared<AlertLevelContext>();
            // Three forced raises take the alert to the level that counts as a defeat.
            for (int i = 0; i < 3; i++) alert.DebugForceLevel(true);
            Assert.True(defeat.IsValid());
        }

        [Fact]
        public void CoinsConvertToCreditsRoundedDownAndUnplayedEpiloguesComeFirst()
        {
            Session player = ToMap(finalWay: false);
            // The asserted values fit ten coins per credit rounded down: 19 gives 1 and 9 gives 0,
            // just as 1000 gives 100 in the lost-run test.
            Assert.Equal((1, 0), (Shared<FullRunStructure>().ConvertCoinToCredit(19), Shared<FullRunStructure>().ConvertCoinToCredit(9)));

            var arcs = Shared<CharacterStoryArcsTable>();
            CharacterSheet marco = Shared<PartySaveData>().GetCharacter(0), eri = Shared<PartySaveData>().GetCharacter(1);
            arcs.TryGet(marco, out var marcoArc);
            // Marking Marco's epilogue as played puts Eri's, not yet played, first in the pool
            // even though Marco is listed first.
            marcoArc.Epilogue.SetPlayed(true);
            // The pooled list is disposed by the using, so it is read inside it.
            using (arcs.PoolPlayableEpilogues(new System.Collections.Generic.List<CharacterSheet> { marco, eri }, out var epilogues))
                Assert.Equal(new[] { "Eri epilogue", "Marco epilogue" }, epilogues.ConvertAll(e => e.name));
        }
    }
}
