/*
 * These tests run the game as a player through a Session, typing commands and reading the printed
 * screen, and some then look past the screen into the save data or shared ScriptableObjects
 * fetched through Wiring. They cover story arc dialogs picked from the barracks and the one-time
 * reading recorded in the narration save, an arc opened by a boss win or by the admin and kept
 * over a restart, the radio admin window, and the music and ambiance that a region, a boss, a
 * mission override or an arc context selects.
 */
using PlayerRun.Host;
using Rentetor.Tools.Audio;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 26, 27 and 34: story arcs played from the barracks, the radio admin, the music and ambiance chosen by region, mission and arc.</summary>
    public class StoryArcAudioTests
    {
        /// <summary>
        /// Limited to ScriptableObject, so any shared asset, such as a music provider, a reference
        /// or a context, can be fetched by its type.
        /// </summary>
        private static T Shared<T>() where T : UnityEngine.ScriptableObject => Wiring.Shared<T>();

        /// <summary>
        /// Null-conditional, so a test comparing the result gets null when the AudioPlayer has no
        /// music set, instead of an exception.
        /// </summary>
        private static string Music => Shared<AudioPlayer>().Music?.name;

        [Fact]
        public void Job26_AnOpenStoryArcDialogPlaysFromTheBarracksWithItsMusicAndIsReadOnce()
        {
            // A new Session gets its own empty save folder and a Random seeded with 0, so no
            // dialog has been read yet.
            var player = new Session();
            player.Do("press Barracks", "pick Characters 2");
            Assert.Contains("  A mechanic's oath\n  with Marco\n", player.Screen); // who speaks with Tarma
            player.Do("pick Arc 1");
            player.AssertState("Barracks"); // locked until the town's boss falls
            // Splitting on the title and subtracting one counts how often it appears: "a  Old
            // engines\n b  Old engines\n c" splits into 3 pieces, which gives 2, once in the list
            // and once in the detail shown for the picked entry.
            Assert.Equal(2, player.Screen.Split("  Old engines\n").Length - 1); // picked, shown again below the list
            player.Do("pick Arc 0");
            player.AssertState("StoryArcDialog");
            Assert.Contains("  music: Tarma's theme\n  Marco\n  Even the rebels' tanks?\n", player.Screen);
            player.Do("input Skip");
            player.AssertState("Barracks");
            // The read count is stored in the save, so the same Skip later would raise it above 1.
            NarrationSaveData profile = player.Host.Scene.Assets.Save.Get<NarrationSaveData>("_narration");
            Assert.True(profile.IsDialogReaded("tarma_1", out int reads));
            Assert.Equal(1, reads);

            // With tarma_1 already read and the next arc still locked, NextStory finds nothing to
            // play and stays in Barracks.
            player.Do("press NextStory");
            player.AssertState("Barracks"); // no open dialog left to play
            player.Do("press Tarma story arc", "press Validate All", "press NextStory");
            player.AssertState("StoryArcDialog"); // the admin opened it: the next one plays
            Assert.Contains("  That tank in town was mine once.\n", player.Screen);
        }

        [Fact]
        public void OldEnginesOpensOnceTheTownsBossIsWonOrTheAdminValidatesItAndStaysOpenOverARestart()
        {
            Session player = MissionTests.ToMap();
            player.Do("press Win Region", "press Continue", "press Win Region", "press Continue"); // the town's boss, Iron Nokana, won, then saved
            // Restart builds a new host on the same folder, so the unlock shown next has to come
            // back from the saved data.
            player.Restart();
            player.Do("press Barracks", "pick Characters 2");
            Assert.Contains("  Old engines\n  opened by:\n  (unlocked)\n", player.Screen);

            // A second new Session starts on a fresh folder with no boss won, so here only the
            // admin's Validate can open the arc.
            player = new Session();
            player.Do("press Barracks", "pick Characters 2", "press Tarma story arc", "press Validate", "press Back");
            player.Restart();
            player.Do("press Barracks", "pick Characters 2", "pick Arc 1");
            player.AssertState("StoryArcDialog");
        }

        [Fact]
        public void Job27_TheRadioWindowListsItsDialogsAndPlaysThePickedOne()
        {
            Session player = MissionTests.ToMap();
            // The admin entry is listed only after the radio admin window has been opened.
            Assert.DoesNotContain("admin: intermission_1", player.Screen);
            player.Do("admin RadioAdminInterface");
            Assert.Contains("admin: intermission_1", player.Screen);
            player.Do("press intermission_1");
            player.AssertState("Radio");
            Assert.Contains("The outskirts are ours.", player.Screen);
        }

        [Fact]
        public void Job34_AMissionPlaysItsRegionsMusicAndAmbianceAndABossItsOwn()
        {
            Session player = MissionTests.ToMap();
            player.Do("pick Nodes 1", "press Start");
            Assert.Contains("  music: Outskirts theme\n  ambiance: Desert wind\n", player.Screen);
            // Checked only through the shared AudioPlayer's current music, not through the screen.
            ModRewardTests.ToModReward();
            Assert.Equal("Outskirts boss theme", Music);
        }

        [Fact]
        public void AMissionsOwnMusicAndAnArcDialogsOverrideComeFirstElseTheDefaults()
        {
            var player = new Session();
            var missions = Shared<MissionMusicProvider>();
            MissionSheet raid = player.Host.Scene.Content.Missions["Oasis Raid"];
            var own = Wiring.Asset<AudioEvent>("Oasis Raid theme");
            // The raid's own music is placed in the provider's override dictionary, and the shared
            // mission reference is then pointed at the raid, so TryGetEvent returns the override
            // ahead of the region's defaults.
            missions.Get<Rentetor.Tools.Generic.SerializedDictionary<MissionSheet, AudioEvent>>("_missionOverrides").Add(raid, own);
            Shared<MissionSheetReference>().SetObject(raid);
            Assert.True(missions.TryGetEvent(out AudioEvent music));
            Assert.Equal(own, music);

            var arcs = Shared<StoryArcMusicProvider>();
            var context = Shared<StoryArcDialogContext>();
            // The cast selects the ConditionalStoryArcDialog overload; with no dialog set, the arc
            // provider falls back to the barracks theme.
            context.Set((ConditionalStoryArcDialog)null);
            Assert.True(arcs.TryGetEvent(out music));
            Assert.Equal("Barracks theme", music.name);
        }
    }
}
