/*
 * Drives the front end from launch through a Session, as a player would: the start screen and
 * platform sign-in, creating, refusing, picking and deleting profiles, the Continue and NewGame
 * choice, saves found again after Restart, and the admin save-folder tools. A session made with
 * console: true acts like a platform where a profile is the signed-in user, and autoStart launches
 * straight into a signed-in session. StartRunWithOneCharacter is shared with other tests to reach
 * way selection with a one-character party. Asserts read the rendered screen text and the files
 * the session writes under its Folder.
 */
using System.IO;
using Rentetor.ValleLia.PlayerRun;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 1-4, driven from the program's start as a player would.</summary>
    public class FrontEndJobTests
    {
        [Fact]
        public void Job1_StartScreenWaitsForTheUsersEngagementThenLoadsTheProfiles()
        {
            var player = new Session(console: true);
            player.AssertState("StartScreen");
            // Waiting five seconds doesn't leave the start screen; only pressing Start does.
            Assert.Contains("platform: press [Start]", player.Do("wait 5"));
            player.AssertState("StartScreen");

            player.Do("press Start");
            player.AssertState("MainMenu");
            Assert.Contains("  Player\n", player.Screen); // the platform user's profile, made by the meta load
        }

        [Fact]
        public void Job1_AnAutoStartSkipsTheStartScreen_ASwitchOfUserAsksToSignInAgain()
        {
            var player = new Session(console: true, autoStart: true);
            player.AssertState("MainMenu"); // launched into a session: its user is signed in
            Assert.DoesNotContain("platform:", player.Screen);

            player.Do("press Profiles"); // on such a platform, a profile is a platform user
            player.AssertState("MainMenu");
            Assert.Contains("platform: press [Start]", player.Screen);
            // Pressing Start signs the user in again and the prompt goes away.
            Assert.DoesNotContain("platform:", player.Do("press Start"));
            Assert.Contains("platform: press [Start]", player.Do("input SwitchUser")); // the switch-user action, bound
        }

        [Fact]
        public void Job2_ProfilesAreCreatedRefusedPickedAndDeleted()
        {
            var player = new Session();
            // With a blank name, Validate stays disabled and the screen doesn't move on.
            player.Do("press Profiles", "press Create", "type Name ");
            Assert.Contains("[Validate] (disabled)", player.Screen);
            player.AssertState("CreateProfile");

            player.Do("type Name Alice", "press Create", "type Name Bob");
            // A second Alice is refused, and the duplicate keeps Validate disabled.
            player.Do("press Create", "type Name Alice");
            player.AssertState("CreateProfile");
            Assert.Contains("This name is already used", player.Screen);
            Assert.Contains("[Validate] (disabled)", player.Screen);

            player.Do("press Cancel");
            // The list order is Player, Alice, Bob, so index 2 below picks Bob.
            Assert.Matches("Player\n(.*\n)*.*Alice\n(.*\n)*.*Bob\n", player.Screen);
            player.Do("pick ProfileList 2");
            player.AssertState("TeamSelection"); // Bob never started a run: picked, he starts his first
            player.Do("press Back");
            Assert.Contains("  Bob\n", player.Screen);

            // Index 1 is Alice.
            player.Do("press Profiles", "pick ProfileList 1 Delete");
            player.AssertState("DeleteProfile");
            Assert.Contains("Alice", player.Screen);
            player.Do("press Confirm");
            player.AssertState("ProfileSelection");
            Assert.DoesNotContain("Alice", player.Screen);
            // The deletion also reaches the saved profiles file, not just the screen.
            Assert.DoesNotContain("Alice", File.ReadAllText(Path.Combine(player.Folder, "meta", "Profiles.json")));

            // Bob is now at index 1 and Player at 0; deleting both leaves no profile.
            player.Do("pick ProfileList 1 Delete", "press Confirm", "pick ProfileList 0 Delete", "press Confirm");
            player.AssertState("CreateProfile"); // no profile left: one is to be created
        }

        [Fact]
        public void Job2_ProfileCountIsLimited()
        {
            var player = new Session();
            player.Do("press Profiles");
            foreach (string name in new[] { "A", "B", "C" }) player.Do("press Create", "type Name " + name);
            // Player plus A, B and C makes four.
            Assert.Contains("[Create] (disabled)", player.Screen); // 4 profiles: the limit
            // A disabled button is refused with this message instead of being pressed.
            Assert.Equal("button Create can't be pressed now\n", player.Do("press Create"));
        }

        [Fact]
        public void Job3_ContinueOnlyWithARun_NewGameAsksBeforeErasingIt()
        {
            var player = new Session();
            // A fresh save has no run to continue.
            Assert.Contains("[Continue] (disabled)", player.Screen);
            player.Do("press NewGame");
            player.AssertState("TeamSelection");

            StartRunWithOneCharacter(player);
            // Going back from way selection keeps the run that was started, so Continue turns on.
            player.Do("press Back");
            Assert.Contains("[Continue]\n", player.Screen);

            player.Restart();
            player.Do("press Continue");
            player.AssertState("WaySelection");
            // The party comes back from the save after the restart.
            Assert.Equal(1, player.Host.Scene.Assets.Party.Count);

            player.Do("press Back", "press NewGame");
            player.AssertState("ConfirmEraseRun");
            player.Do("press Cancel");
            Assert.Contains("[Continue]\n", player.Screen);
            // Erase clears the run, and the restart after it shows the clearing was saved.
            player.Do("press NewGame", "press Erase");
            player.AssertState("TeamSelection");
            player.Do("press Back");
            Assert.Contains("[Continue] (disabled)", player.Screen);
            Assert.Contains("[Continue] (disabled)", player.Restart().Screen);
        }

        [Fact]
        public void Job3_AWayPickedOnceTheFullRunHasStartedGoesOnWithTheRunWithoutStartingANewOne()
        {
            var player = new Session();
            player.Do("press NewGame");
            StartRunWithOneCharacter(player);
            // A completed way marks the full run as started, so picking another way resumes it;
            // progress.log then holds only RunResumed.
            Host.Wiring.Shared<FullRunData>().PushCompletedCampaignRun(new CampaignRunData.Data { campaignId = "Desert Way" }); // a way crossed
            player.Do("press Back", "press Continue", "pick Ways 2", "press Go");
            player.AssertState("StrategicMap");
            Assert.Equal("RunResumed\n", File.ReadAllText(Path.Combine(player.Folder, "progress.log")));
        }

        [Fact]
        public void Job4_ProfilesRunAndPurseAreSavedAndFoundOnTheNextStart()
        {
            var player = new Session();
            player.Do("press Profiles", "press Create", "type Name Alice", "press Back");
            player.Do("press NewGame");
            StartRunWithOneCharacter(player);
            // Coins are added straight to the purse so the test can check they are saved.
            player.Host.Scene.Assets.Purse.AddCoins(120);
            player.Do("press Back");

            // The active profile takes the platform user's name when the profiles load: sign in as Alice (--user Alice).
            File.WriteAllText(Path.Combine(player.Folder, Seaven.BasicFileAccessPlatformManager.UserFile), "Alice");
            player.Restart();
            Assert.Contains("  Alice\n", player.Screen);
            player.Do("press Profiles");
            Assert.Matches("Player\n(.*\n)*.*Alice\n", player.Screen);
            player.Do("press Back", "press Continue");
            // The purse and the party come back from the save.
            Assert.Equal(120, player.Host.Scene.Assets.Purse.Coins);
            Assert.Equal(1, player.Host.Scene.Assets.Party.Count);
        }

        [Fact]
        public void Job4_AdminSaveMenuDumpsAndLoadsTheSaveFolder()
        {
            var player = new Session();
            player.Do("press Copy Save folder location");
            Assert.Contains("clipboard: " + player.Folder, player.Screen);
            player.Do("press Dump Save folder to ZIP");
            // The archive is written next to the save folder, not inside it.
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(player.Folder), "MS Dump.zip")));

            player.Do("press Profiles", "press Create", "type Name Zed", "press Back");
            Assert.Contains("  Zed\n", player.Screen);
            // Loading the dump made before Zed existed brings back that earlier save, so Zed is
            // gone.
            player.Do("press Load Save from ZIP");
            player.AssertState("MainMenu");
            Assert.DoesNotContain("Zed", player.Do("press Profiles"));

            // An archive that can't be read leaves the save folder as it was.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(player.Folder), "Broken.zip"), "not an archive");
            player.Do("press Back", "press Load Save from ZIP");
            // The unreadable archive leaves the meta folder in place.
            Assert.True(Directory.Exists(Path.Combine(player.Folder, "meta")));
        }

        /// <summary>What team selection (job 7) does when a run starts: the party gets its first character.</summary>
        /// <summary>On the team screen: the character shown joins, and the run starts.</summary>
        internal static void StartRunWithOneCharacter(Session player)
        {
            // Join adds the character shown to the party, and Start moves on to way selection.
            player.Do("press Join", "press Start");
            player.AssertState("WaySelection");
        }
    }
}
