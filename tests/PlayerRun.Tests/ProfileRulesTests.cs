/*
 * Checks the profile rules through a Session, both by calling the profile list directly and by
 * driving the screens with text commands. It covers name checks and creation, refusal before the
 * profiles are loaded, and the active profile chosen on load. It also covers how deleting profiles
 * affects the menu and each profile's saved party, and how mistaken input is answered with a
 * message while the game goes on.
 */
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>The rules the profile screens rest on.</summary>
    public class ProfileRulesTests
    {
        [Fact]
        public void ANewProfileNeedsANameNotInUse()
        {
            // A new session's list already holds a profile named Player. So "Player" is rejected
            // while "player" passes, which shows the name check is case-sensitive. Empty and null
            // names are refused too, and TryCreateProfile fails on a name in use.
            var profiles = new Session().Host.Scene.Assets.Profiles;
            Assert.False(profiles.IsValidNewProfile(""));
            Assert.False(profiles.IsValidNewProfile(null));
            Assert.False(profiles.IsValidNewProfile("Player"));
            Assert.True(profiles.IsValidNewProfile("player"));
            Assert.False(profiles.TryCreateProfile("Player", out _));
            Assert.True(profiles.TryCreateProfile("Eri", out var eri));
            Assert.Equal("Eri", eri.id);
        }

        [Fact]
        public void NoProfileCanBeMadeBeforeTheProfilesAreLoaded()
        {
            // Gets a ProfilesData asset named Unloaded on which Deserialize is never called, so
            // every check below runs on a list that was never loaded.
            var profiles = Host.Wiring.Asset<Rentetor.ValleLia.PlayerRun.ProfilesData>("Unloaded");
            Assert.False(profiles.IsValidNewProfile("Eri"));
            Assert.False(profiles.TryCreateProfile("Eri", out _));
            Assert.Null(profiles.ActiveProfile);
        }

        [Fact]
        public void LoadingMakesTheFirstProfileActiveWhenNoneIs()
        {
            var profiles = new Session().Host.Scene.Assets.Profiles;
            // The saved index is -1 with two profiles stored, and loading turns it into 0, the
            // first profile.
            profiles.Deserialize("{\"activeProfileIndex\":-1,\"profiles\":[{\"useIndexKey\":true,\"id\":\"Fio\"},{\"useIndexKey\":true,\"id\":\"Tarma\"}]}");
            Assert.Equal(0, profiles.ActiveProfileIndex);
            Assert.Equal(2, profiles.ProfilesCount);
        }

        [Fact]
        public void DeletingTheActiveProfileLeavesNoneActive_SoTheMenuCantBeReachedWithoutPicking()
        {
            var player = new Session();
            // Creating Alice puts her at index 1 after Player. Deleting her, the active one,
            // leaves no profile active, so Back is disabled until one is picked.
            player.Do("press Profiles", "press Create", "type Name Alice", "pick ProfileList 1 Delete", "press Confirm");
            player.AssertState("ProfileSelection");
            Assert.Contains("[Back] (disabled)", player.Screen);
            player.Do("pick ProfileList 0");
            player.AssertState("TeamSelection"); // Player never started a run: picked, its first one starts
        }

        [Fact]
        public void DeletingAProfileLeavesTheOthersDataAsItWas_AndAProfileMadeAfterStartsBlank()
        {
            var player = new Session();
            // After Player at 0, Zelda lands at 1 and Ganon at 2, and picking 1 makes Zelda
            // active.
            player.Do("press Profiles", "press Create", "type Name Zelda", "press Create", "type Name Ganon", "pick ProfileList 1");
            // Starts a run with one joined character and backs out, so Zelda's profile now holds a
            // saved party.
            player.Do("press NewGame", "press Join", "press Start", "press Back");
            // Deletes Ganon at 2, then Player at 0, which leaves Zelda at 0 to pick.
            player.Do("press Profiles", "pick ProfileList 2 Delete", "press Confirm", "pick ProfileList 0 Delete", "press Confirm", "pick ProfileList 0");
            Assert.Contains("  Zelda\n  [Continue]\n", player.Screen);
            player.Do("press Continue");
            Assert.Equal(1, player.Host.Scene.Assets.Party.Count);

            player.Do("press Back", "press Profiles", "press Create", "type Name Link", "press Back");
            // Link is made after the deletions, so he has no run to continue.
            Assert.Contains("  Link\n  [Continue] (disabled)\n", player.Screen);
            Assert.True(player.Host.Scene.Assets.Party.Count <= 0); // no party read from another profile
        }

        [Fact]
        public void MistakenInputIsAnsweredAndTheGameGoesOn()
        {
            var player = new Session();
            Assert.Equal("no button Jump on screen\n", player.Do("press Jump"));
            Assert.Equal("unknown input: dance\n", player.Do("dance"));
            Assert.Equal("not a frame count: x\n", player.Do("wait x"));
            player.Do("press Profiles");
            // Only the Player profile is listed, so index 3 is out of range and answered with the
            // entry count.
            Assert.Equal("list ProfileList has 1 entries\n", player.Do("pick ProfileList 3"));
            Assert.Equal("no input field Name on screen\n", player.Do("type Name Alice"));
            Assert.StartsWith("state: TeamSelection", player.Do("pick ProfileList 0"));
        }
    }
}
