/*
 * Checks the save: every ISaveable part round-trips through its JSON, the run's files land under
 * Profile0 with profiles and options under meta, and "Saving..." shows only while a save is in
 * progress. It also checks that quitting and continuing at each step after a won mission resumes
 * at the saved step, with the same offers.
 */
using System.IO;
using System.Linq;
using PlayerRun.Host;
using Rentetor.Tools;
using Rentetor.ValleLia.PlayerRun;
using UnityEngine;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>The save: each part round-trips, the files the platform writes, the feedback while saving.</summary>
    public class SaveTests
    {
        [Fact]
        public void EverySavedPartRoundTrips()
        {
            var player = new Session();
            player.Do("press NewGame");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            // Non-default coins and seed give the round trip real data to carry.
            player.Host.Scene.Assets.Purse.AddCoins(42);
            player.Host.Scene.Assets.MasterRandom.InitSeed(7);

            var parts = Wiring.AllAssets().OfType<ISaveable>().ToList();
            // Requiring at least 20 parts keeps the loop from passing on an empty list.
            Assert.True(parts.Count >= 20);
            foreach (ISaveable part in parts)
            {
                string json = part.Serialize();
                part.Clear();
                part.Deserialize(json);
                // Compares serialized strings, so a part passes only if its JSON comes out the
                // same after Clear and Deserialize.
                Assert.Equal(json, part.Serialize());
            }
            Assert.Equal(42, player.Host.Scene.Assets.Purse.Coins);
            Assert.Equal(1, player.Host.Scene.Assets.Party.Count);
        }

        [Fact]
        public void TheRunIsSavedUnderTheActiveProfileAndTheProfilesAsMeta()
        {
            var player = new Session();
            player.Do("press NewGame", "press Back");
            string[] files = Directory.GetFiles(player.Folder, "*.json", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(player.Folder, f)).ToArray();
            // Profiles and options are stored under meta, apart from the run's own files.
            Assert.Contains(Path.Combine("meta", "Profiles.json"), files);
            Assert.Contains(Path.Combine("meta", "Options.json"), files);
            foreach (string key in new[] { "FullRun", "FullRunNarration", "Campaign", "StrategicMap", "PlayerParty", "Coins", "Alert",
                         "Reinforcement", "Inventory", "TacticMap", "TacticMapRewind", "Options", "Tutorials", "Macro", "Narration",
                         "MacroCharacterStats", "FullRunCharacterStats", "CampaignCharacterStats", "TacticMapCharacterStats",
                         "DifficultyCompletion", "Random" })
                Assert.Contains(Path.Combine("Profile0", key + ".json"), files);
        }

        [Fact]
        public void TheSaveFeedbackShowsWhileSaving()
        {
            var player = new Session();
            player.Do("press NewGame");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            // Clicks Back directly and runs a single frame, so the save is still in progress when
            // the screen is read. RunUntilIdle then lets it finish.
            player.Host.Scene.Root.GetComponentsInChildren<UnityEngine.UI.Button>(false).First(b => b.name == "Back").onClick.Invoke();
            PlayerLoopStandIn.RunFrame();
            Assert.Contains("Saving...", player.Host.Screen());
            player.Host.RunUntilIdle();
            Assert.DoesNotContain("Saving...", player.Host.Screen());
        }

        [Fact]
        public void AQuitAmidAWonMissionsStepsContinuesFromTheSavedStepWithNoRewardLost()
        {
            Session player = MissionTests.ToMap();
            void Quit(string state) // the program started again on its save, then Continue
            {
                player.Restart().Do("press Continue");
                player.AssertState(state);
            }
            // Cuts out the screen text from "[MedalChoice" up to "Nothing picked", so two showings
            // of the offers can be compared.
            string Offers() => player.Screen.Split("Nothing picked")[0].Substring(player.Screen.IndexOf("[MedalChoice"));
            MissionTests.Play(player, "Oasis Raid");
            MissionTests.Play(player, "Rescue the Scientist");
            player.AssertState("MedalRecipient");
            Quit("Mission"); // nothing saved since the mission: it comes back
            player.Do("press Skip Mission", "press Continue", "pick Party 0", "press Validate");
            // The recipient pick was saved, so the restart resumes at the level-up.
            Quit("LevelUp");
            while (player.State == "LevelUp") player.Do("pick Choices 0", "press Validate");
            string offers = Offers();
            Quit("MedalReward");
            Assert.Equal(offers, Offers()); // the medal reward's upgrades, offered again
            player.Do("pick Choices 0", "press Validate");
            MissionTests.Play(player, "Tani Oh");
            Quit("ModReward");
            player.Do("pick Offers 0", "press Validate");
            player.AssertState("Radio"); // the outskirts' intermission
            player.Do("press Skip");
            Quit("Outpost");
            player.Do("press Continue");
            Quit("StrategicMap");
            // After the restart the map is shown with its outskirts entry, Desert Town 2A.
            Assert.Contains("Desert Town 2A: ", player.Screen);
        }
    }
}
