/*
 * Wires one character's story arc and the game's audio into shared assets. Two arc dialogs are
 * built by a local helper that also records each title in the shared title table. The locked
 * dialog's boss condition joins the conditions checked when a mission is won, and both dialogs are
 * listed under the character at index 2. The music and ambiance providers then get one entry per
 * desert region, each an instance of the provider's private nested type made through reflection.
 * Story arc music gets a default theme and one override for the opening dialog. DesertWay is read
 * here, so the campaigns must be wired first.
 */
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using Rentetor.Tools.Localization;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 26 and 34: Tarma's story arc (an opening dialog, and one locked until the town's boss falls) with its titles and partner;
    /// each desert region's music (its boss's too) and ambiance; the barracks' story music, Tarma's opening overriding it.
    /// </summary>
    internal partial class GameContent
    {
        /// <summary>How an arc's list names who speaks with the character (`with Marco`).</summary>
        public CharacterLocalizedTextTable ArcPartners;

        private void Audio(GameAssets assets)
        {
            // Tarma's arc: its lines, spoken by Tarma and Marco.
            NarrationSaveData profile = assets.Save.Get<NarrationSaveData>("_narration"), run = assets.Save.Get<NarrationSaveData>("_fullRunNarration");
            // Both narration saves are handed to the dialog context in this order: profile, then
            // full run.
            Shared<StoryArcDialogContext>().Set("_saves", new List<NarrationSaveData> { profile, run });
            // Each line becomes a DialogEntry whose speaker string is its interlocutor id and
            // whose text is a key in the "StoryArcs" table; the dialog's unique id is the asset
            // id.
            ConditionalStoryArcDialog ArcDialog(string id, string title, SavableDialogCondition condition, params (string speaker, string line)[] lines)
            {
                var dialog = Asset<ConditionalStoryArcDialog>(id).Set("condition", condition).Set("dialog", new Dialog
                {
                    uniqueId = id,
                    entries = lines.Select(l => new DialogEntry { interlocutorId = l.speaker, localized = new LocalizedStringHandler("StoryArcs", l.line) }).ToList(),
                });
                AddEntry(Shared<StoryArcDialogTextTable>(), "_entries", dialog, new LocalizedStringHandler("StoryArcs", title));
                return dialog;
            }
            // Tarma is taken by position, so this depends on the character list's order; the
            // partner entry below takes index 0 as Marco the same way.
            CharacterSheet tarma = assets.Characters.GetValue[2];
            var opening = ArcDialog("tarma_1", "A mechanic's oath", null, ("Tarma", "Every engine deserves a second chance."), ("Marco", "Even the rebels' tanks?"));
            // The unlock condition holds only the town boss's mission, Iron Nokana.
            var locked = ArcDialog("tarma_2", "Old engines", Asset<DefeatBossCondition>("Town cleared").Set("_validMissions", new List<MissionSheet> { Missions["Iron Nokana"] })
                .Unwired("_achievementData"), ("Tarma", "That tank in town was mine once."));
            // Adding the condition to this list is what lets a won mission set it.
            MissionWonConditions.Get<List<SavableDialogCondition>>("_conditions").Add(locked.condition); // met when the town's boss is won, saved
            ArcPartners = Asset<CharacterLocalizedTextTable>("StoryArcPartners");
            AddEntry(ArcPartners, "_entries", assets.Characters.GetValue[0], new LocalizedStringHandler("StoryArcs", "with Marco"));
            AddEntry(Shared<CharacterStoryArcsTable>(), "_entries", tarma, Asset<CharacterStoryArc>("Tarma story arc")
                .Set("_entries", new List<ConditionalStoryArcDialog> { opening, locked }));

            // Music and ambiance: by region (a boss has its own music); the story arcs' music, Tarma's opening its own.
            CampaignSheet desert = DesertWay;
            object Music(RegionSheet region, string name) => Entry("SMusic", typeof(MissionMusicProvider), ("region", region),
                ("musics", new List<AudioEvent> { Asset<AudioEvent>(name + " theme") }), ("bossMusic", Asset<AudioEvent>(name + " boss theme")));
            object Ambiance(RegionSheet region, string name) => Entry("SAmbiance", typeof(BiomeAmbianceProvider), ("region", region), ("ambiance", Asset<AudioEvent>(name)));
            List<RegionSheet> regions = desert.Get<List<RegionSheet>>("_regions");
            // The entry type is private, so a throwaway Outskirts entry is built only to read its
            // runtime type for the List<T>.
            var musics = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(Music(regions[0], "Outskirts").GetType()));
            musics.Add(Music(regions[0], "Outskirts"));
            musics.Add(Music(regions[1], "Town"));
            // The override dictionary is left empty, so every mission takes its region's music.
            Shared<MissionMusicProvider>().Set("_regions", musics).Set("_missionOverrides", new Rentetor.Tools.Generic.SerializedDictionary<MissionSheet, AudioEvent>());
            var ambiances = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(Ambiance(regions[0], "Desert wind").GetType()));
            ambiances.Add(Ambiance(regions[0], "Desert wind"));
            ambiances.Add(Ambiance(regions[1], "Town streets"));
            Shared<BiomeAmbianceProvider>().Set("_regions", ambiances);
            // An empty list of the private entry type: no mission gets its own ambiance.
            Shared<MissionAmbianceProvider>().Set("_missions", System.Activator.CreateInstance(typeof(List<>).MakeGenericType(
                typeof(MissionAmbianceProvider).GetNestedType("SAmbiance", System.Reflection.BindingFlags.NonPublic))));
            var overrides = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(
                typeof(StoryArcMusicProvider).GetNestedType("Override", System.Reflection.BindingFlags.NonPublic)));
            // Only the opening dialog is overridden; the locked dialog falls back to the default.
            overrides.Add(Entry("Override", typeof(StoryArcMusicProvider), ("music", Asset<AudioEvent>("Tarma's theme")),
                ("dialogs", new List<ConditionalStoryArcDialog> { opening })));
            // The barracks theme plays for any story arc dialog not listed in an override.
            Shared<StoryArcMusicProvider>().Set("_default", Asset<AudioEvent>("Barracks theme")).Set("_overrides", overrides);
        }
    }
}
