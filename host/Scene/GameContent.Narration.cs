using System;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.Localization;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Seaven;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 24, 25 and 5: the desert missions' lines (a node plays one, picked by its seed); the intermission after the
    /// outskirts' boss (a radio transmission, played once); the ways' radio lines (the Jungle Way's intro, a way lost last
    /// time, a way's end); beating a boss, kept in the profile's narration with its achievement.
    /// </summary>
    internal partial class GameContent
    {
        public ConditionalDialogsTable Intermissions;
        /// <summary>The dialog conditions a mission won meets (a boss beaten): the table of their own evaluator.</summary>
        public SavableDialogConditionsTable MissionWonConditions;
        public SavableDialogCondition BossSlayer;

        private void Narration(GameAssets assets)
        {
            Dialog Said(string id, params (string speaker, string line)[] lines) => new Dialog
            {
                uniqueId = id,
                entries = lines.Select(l => new DialogEntry { interlocutorId = l.speaker, localized = new LocalizedStringHandler("Dialogs", l.line) }).ToList(),
            };

            // The desert's mission lines: any desert mission of the outskirts plays one of two.
            var desert = Asset<MissionNarrationTag>("Desert");
            var tags = Shared<MissionNarrationTagsTable>().Get<List<MissionNarrationTagsTable.Entry>>("_entries");
            foreach (string mission in new[] { "Desert Patrol", "Oasis Raid", "Rescue the Scientist", "Tani Oh" })
                tags.Add(new MissionNarrationTagsTable.Entry { mission = Missions[mission], tags = { desert } });
            var lines = Activator.CreateInstance(typeof(MissionDialogByTagTable).GetNestedType("MissionDialog", System.Reflection.BindingFlags.NonPublic));
            lines.Get<List<Dialog>>("Dialogs").AddRange(new[] { Said("desert_1", ("Marco", "Sand everywhere. Stay sharp.")),
                Said("desert_2", ("Eri", "The rebels left tracks in the dunes.")) });
            AddEntry(Shared<MissionDialogByTagTable>(), "_table", desert, lines);

            // The intermission after the outskirts' boss, played once (its read count in the profile's narration).
            NarrationSaveData profile = assets.Save.Get<NarrationSaveData>("_narration"), run = assets.Save.Get<NarrationSaveData>("_fullRunNarration");
            Shared<TransmissionDialogContext>().Set("_saves", new List<NarrationSaveData> { profile, run });
            var intermission = Asset<ConditionalDialog>("Outskirts intermission").Set("_dialog", Said("intermission_1",
                ("Leader", "The outskirts are ours."), ("Margaret", "Good work. The town is next."), ("Leader", "On our way.")))
                .Set("_conditions", new List<DialogCondition> { Asset<IntermissionDialogCondition>("AfterOutskirtsBoss"),
                    Asset<UniqueDialogCondition>("PlayedOnce").Set("_save", profile) });
            Intermissions = Asset<ConditionalDialogsTable>("Intermissions").Set("_dialogs", new List<ConditionalDialog> { intermission });

            // A way's radio lines, as its map opens (its intro; again after a way lost last time) or after its last boss (its end).
            var intro = Asset<IntroCampaignDialogCondition>("WayIntro");
            ConditionalDialog Line(string id, string line, params DialogCondition[] conditions) => Asset<ConditionalDialog>(id)
                .Set("_dialog", Said(id, ("Margaret", line))).Set("_conditions", conditions.ToList());
            var wayLines = Asset<ConditionalDialogsTable>("Way lines").Set("_dialogs", new List<ConditionalDialog>
            {
                Line("way_lost_again", "This way beat us last time. Not again.", intro,
                    Asset<CampaignFailsCountDialogCondition>("LostLastTime").Set("_exactWinsOrDefeatCount", -1)),
                Line("jungle_intro", "The jungle hides the rebels. Watch the trees.", intro,
                    Asset<CampaignDialogCondition>("JungleWayPicked").Set("_campaigns", new List<CampaignSheet> { JungleWay }).Set("_reference", CurrentCampaign)),
                Line("way_end", "This way is clear. Pick the next one.", Asset<EndCampaignDialogCondition>("WayDone")),
            });
            Shared<SetUpRadioTransmissionDialogPostProcessor>().Set("_tables", new List<ConditionalDialogsTable> { wayLines, Intermissions });

            // A boss beaten: kept once met, with its achievement; evaluated when a mission is won (Scene.Mission).
            BossSlayer = Asset<DefeatBossCondition>("Boss Slayer").Set("_achievementData", Asset<SeavenAchievement>("BOSS_SLAYER"));
            MissionWonConditions = Asset<SavableDialogConditionsTable>("MissionWonDialogConditions").Set("_conditions", new List<SavableDialogCondition> { BossSlayer });
            profile.Set("_allConditionTables", new List<SavableDialogConditionsTable> { Shared<SavableDialogConditionsTable>(), MissionWonConditions });
        }
    }
}
