/*
 * Drives a fresh Session through text commands (press, pick, hover, wait, admin) and checks the
 * screen text each command returns, the files written under player.Folder and the shared assets
 * reached through Wiring. The achievement cases win a run, then read achievements.txt and the
 * narration save, and run a dialog-condition coroutine a second time through the local Run helper
 * to check that nothing is reported twice. The tutorial cases check that a shown tutorial is
 * written to Tutorials.json and still counts as shown after Restart. The bug-report case opens the
 * reporter in a mission, saves, and opens the zip written beside the profile folder.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using PlayerRun.Host;
using Rentetor.Tools.Tutorials;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using UnityEngine;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 31, 32 and 33: achievements reported once with their popup and listed in the barracks; tutorials shown once; the bug report.</summary>
    public class AchievementTutorialBugTests
    {
        /// <summary>
        /// Plays from the main menu into a started run with Eri joined as a second character, on
        /// the way Go takes after Unblock all (the final way, as CampaignTests shows); the caller
        /// then presses Win Run.
        /// </summary>
        private static void WinFinalRun(Session player)
        {
            player.Do("press NewGame", "press Join", "pick Characters 1", "press Join", "press Start", "press Close", "press Unblock all", "press Go");
        }

        [Fact]
        public void Job31_AWonRunReportsItsAchievementOnceWithItsPopupAndTheBarracksListsIt()
        {
            var player = new Session();
            // Characters 2 is Tarma and Characters 3 is Fio; both achievements must still read
            // (locked) before the win.
            string tarma = player.Do("press Barracks", "pick Characters 2");
            Assert.Contains("Achievements:\n  [Entry(Clone)]\n  Marco's Victory\n  sprite: Marco's Victory medal\n  Win a run with Marco\n  (locked)\n", tarma);
            Assert.Contains("  Town Cleared\n  Beat the boss of the Desert Town\n  (locked)\n", tarma);
            Assert.Contains("Unlocked by:\n  (locked)\n  Comrades in Arms", player.Do("pick Characters 3"));
            player.Do("press Back");
            WinFinalRun(player);
            // The popup comes with the Win Run screen, and achievements.txt must then hold exactly
            // one line, the achievement's id.
            Assert.Contains("  achievement popup: Marco's Victory: Win a run with Marco\n", player.Do("press Win Run"));
            string achievements = Path.Combine(player.Folder, "achievements.txt");
            Assert.Equal(new[] { "MARCO_VICTORY" }, File.ReadAllLines(achievements));
            // Fetched by its asset name so its Valid flag can be read after the second evaluation.
            var condition = Wiring.AllAssets().OfType<SavableDialogCondition>().First(c => c.name == "Marco's Victory");
            Assert.Contains("Marco's Victory", player.Host.Scene.Assets.Save.Get<NarrationSaveData>("_narration").Serialize());

            // Evaluated again (a second win): already valid, neither reported nor shown again.
            Wiring.Shared<EvaluateDialogConditionsTransition>().GetPostProcess(out var again);
            Run(again);
            Assert.True(condition.Valid);
            // Still one line: the second evaluation appended nothing to the file.
            Assert.Single(File.ReadAllLines(achievements));
            // wait 1 lets the host advance, so a popup from the second evaluation would show in
            // its output.
            Assert.DoesNotContain("achievement popup", player.Do("wait 1"));
        }

        [Fact]
        public void AKitBehindAnAchievementIsNotBoughtBeforeItAndIsTheCharactersAfter()
        {
            var player = new Session();
            var macro = Wiring.Shared<MacroData>();
            // Kit 1 of Tarma is Tank Buster, tied to Marco's Victory rather than to credits.
            player.Do("press Barracks", "pick Characters 2", "pick Kits 1");
            Assert.False(macro.GetIsStartingKitUnlocked("Tarma", 1)); // 0 credits: not bought
            Assert.Contains("  Tank Buster\n  kit 1\n  (by an achievement)\n  unlocked by:\n  (locked)\n  Marco's Victory\n", player.Screen);
            player.Do("press Back", "press Achievements", "press Ability Tank Hunter", "press Barracks", "pick Characters 2"); // the admin names it by its last unlock
            // The admin Ability Tank Hunter button unlocks the kit without a won run, so the kit
            // now reads (unlocked).
            Assert.True(macro.GetIsStartingKitUnlocked("Tarma", 1));
            Assert.Contains("  Tank Buster\n  kit 1\n  (unlocked)\n", player.Screen);
        }

        [Fact]
        public void Job31_ThePointerOverAnAchievementOpensItsPopupWithWhatItUnlocks()
        {
            var player = new Session();
            player.Do("press Barracks", "pick Characters 2");
            // Hovering the achievement tile prints it, its character and both things it unlocks:
            // the kit by its description, the ability by name.
            Assert.Contains("  Win a run with Marco\n  Marco's Victory\n  sprite: Marco's Victory medal\n  its character:\n  Tarma\n  unlocks the kit:\n"
                + "  Rockets for the rebels' tanks\n  unlocks the ability:\n  Tank Hunter\n", player.Do("hover Achievement 0")); // the kit tile's
            Assert.Contains("  Town Cleared\n  its character:\n  Tarma\n  opens a story-arc dialog of:\n  Tarma\n", player.Do("hover ArcTitle 1"));
            // Hovered from the ability's side, the locked achievement behind it is named.
            Assert.Contains("  unlocked by the achievement:\n  (locked)\n  Marco's Victory\n", player.Do("hover Ability 6")); // Tank Hunter
            // Picking Fio first changes what Achievement 0 refers to: the tile now holds Comrades
            // in Arms.
            Assert.Contains("  Comrades in Arms\n  sprite: Comrades in Arms icon\n  its character:\n  Fio\n", player.Do("pick Characters 3", "hover Achievement 0"));
        }

        /// <summary>
        /// Runs a coroutine synchronously, depth first: each IEnumerator it yields is run to its
        /// end before the outer one resumes, and any other yielded value (null, a YieldInstruction)
        /// is passed over at once. A CustomYieldInstruction of the stub is an IEnumerator too, so
        /// it is polled in this same loop until keepWaiting turns false.
        /// </summary>
        private static void Run(System.Collections.IEnumerator routine)
        {
            while (routine.MoveNext()) if (routine.Current is System.Collections.IEnumerator inner) Run(inner);
        }

        [Fact]
        public void Job32_TheFirstMissionWonShowsItsTutorialOnceOverARestart()
        {
            var player = new Session();
            Assert.DoesNotContain("Marco leads", player.Do("press NewGame", "press Close", "pick Characters 1", "press Join", "press Start")); // Eri leads: no popup
            // Ways 0 is the Desert Way; node 1 of its map is started as the first mission.
            player.Do("pick Ways 0", "press Go", "pick Nodes 1", "press Start");
            Assert.Contains("  Margaret, through Eri: Welcome to the field. I'll be on the radio.\n", player.Screen); // the first missions' tutorial
            Assert.Contains("Tutorial - a mission\n", player.Screen);
            // Skip Mission ends the mission as won, which brings the won-mission tutorial.
            Assert.Contains("Tutorial - a mission won\n", player.Do("press Skip Mission"));
            // Two Close presses later the same tutorial must not come back.
            Assert.DoesNotContain("Tutorial - a mission won", player.Do("press Close", "press Close"));
            player.Do("press Continue"); // the victory is saved with its result
            // Tutorials.json is searched for under the whole player folder, and Single requires
            // exactly one copy of it.
            Assert.Contains("FirstVictory", File.ReadAllText(Directory.GetFiles(player.Folder, "Tutorials.json", SearchOption.AllDirectories).Single()));

            player.Restart();
            // After Restart the save still marks FirstVictory shown, so it was read back from
            // disk.
            Assert.True(Wiring.Shared<TutorialSaveData>().IsShown(player.Host.Scene.Content.FirstVictory));
        }

        [Fact]
        public void Job32_AScreensTutorialShowsOnceWhenItsCaseIsMetNotAfterARestartNorWhenItIsNot()
        {
            var player = new Session();
            // No kit to buy: Marco's Veteran costs 1000 credits, Tarma's Tank Buster comes with Marco's Victory only.
            Assert.DoesNotContain("Tutorial", player.Do("press Barracks", "pick Characters 2", "pick Kits 1"));
            Assert.Contains("  Tank Buster\n  kit 1\n  (by an achievement)\n", player.Screen);
            Assert.Contains("Tutorial - kits\n", player.Do("press Back", "press NewGame")); // Marco has two kits to change between
            player.Restart(); // on that screen: the tutorial shown was saved
            // On the same NewGame screen after the restart, the kits tutorial does not return.
            Assert.DoesNotContain("Tutorial", player.Do("press NewGame"));
            player.Do("press Join", "press Start", "press Close", "pick Ways 0");
            Assert.DoesNotContain("Tutorial", player.Do("press Go")); // no medal held
            MissionTests.Play(player, "Desert Patrol");
            player.AssertState("ArsenalReward");
            Assert.Contains("Tutorial - a full weapon slot\n", player.Screen); // Marco's two slots are full
            Assert.DoesNotContain("Tutorial - a weapon in the inventory", player.Screen); // the inventory is empty
        }

        [Fact]
        public void TutorialsNeedTheirConditionsAndShowOnce()
        {
            var player = new Session();
            Tutorial tutorial = player.Host.Scene.Content.FirstVictory;
            Assert.False(tutorial.ConditionsHold()); // no mission won yet
            var save = Wiring.Shared<TutorialSaveData>();
            // SetShown does not require ConditionsHold; called twice, it still leaves one id in
            // the serialized list.
            save.SetShown(tutorial);
            save.SetShown(tutorial);
            Assert.Equal("{\"shown\":[\"FirstVictory\"]}", save.Serialize());
        }

        [Fact]
        public void Job33_TheBugReporterPausesTheGameAndZipsTheSaveLogsScreenshotAndInfos()
        {
            var player = new Session();
            // admin BugReporter toggles the reporter: opened on the map here, closed before a node
            // is picked, then opened in the mission.
            player.Do("press NewGame", "press Join", "press Start", "press Close", "pick Ways 0", "press Go", "admin BugReporter");
            Assert.Equal("button 1B is under BugReporter\n", player.Do("press 1B")); // its screen blocks the map's clicks
            player.Do("admin BugReporter", "pick Nodes 1", "press Start");
            string screen = player.Do("admin BugReporter");
            // Opened during a mission, the reporter pauses it, and turn is refused while it is
            // paused.
            Assert.StartsWith("state: Mission (paused)\n", screen);
            Assert.Contains("  admin: Brush color:\n  admin: Red\n  admin: Green\n", screen);
            Assert.Equal("the game is paused\n", player.Do("turn"));
            player.Do("press Green");
            // The Green press sets the reporter's BrushColor, read through the Get helper;
            // GetComponentInChildren(true) also finds the reporter on an inactive object.
            Assert.Equal(Color.green, player.Host.Scene.Root.transform.GetComponentInChildren<BugReporter>(true).Get("<BrushColor>k__BackingField"));
            player.Do("press Save Bug Report");
            // The zip sits one folder above player.Folder. TrimEnd drops a trailing separator
            // first, because GetDirectoryName of "a/run/" gives "a/run" while that of "a/run"
            // gives "a", which leads to "a/BugReport.zip".
            string zip = Path.Combine(Path.GetDirectoryName(player.Folder.TrimEnd(Path.DirectorySeparatorChar)), "BugReport.zip");
            using (ZipArchive archive = ZipFile.OpenRead(zip))
            {
                // Assert.Subset checks that its second set lies inside its first: all four names
                // must be entries of the zip, and others may be there too.
                Assert.Subset(archive.Entries.Select(e => e.Name).ToHashSet(), new[] { "Infos.txt", "Logs.txt", "Save.zip", "screenshot.jpg" }.ToHashSet());
                string infos = new StreamReader(archive.GetEntry("Infos.txt").Open()).ReadToEnd();
                Assert.Contains("Current mission: ", infos);
                Assert.Contains("- Marco: CharacterInstance", infos);
                Assert.Contains("Turn 1: room Room of Desert Outskirts revealed", infos);
            }
            // After the save, the admin toggle shows the mission unpaused, and Time.timeScale
            // reads 1 again.
            Assert.StartsWith("state: Mission\n", player.Do("admin BugReporter"));
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
