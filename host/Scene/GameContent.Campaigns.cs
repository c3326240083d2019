using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.Localization;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Campaign;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.PlayerRun.StrategicMap;
using Rentetor.ValleLia.StrategicMap;
using UnityEngine;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 5 and 8: the campaigns (ways) with their regions, missions, rewards, layouts and pools; the full run's structure,
    /// the campaigns' unlock order, the narration sequence, the map's computers and the car's paths.
    /// </summary>
    internal partial class GameContent
    {
        public CampaignSheet DesertWay, JungleWay, FinalWay;
        public readonly CampaignSheetList AllCampaigns = Asset<CampaignSheetList>("AllCampaigns");
        public readonly CampaignSheetReference CurrentCampaign = Asset<CampaignSheetReference>("CurrentCampaign");
        public readonly CampaignCarConfiguration IntroCar = Asset<CampaignCarConfiguration>("IntroCar");
        public readonly CampaignCarConfiguration OutroCar = Asset<CampaignCarConfiguration>("OutroCar");
        public readonly List<MissionSpawnRegionComputer> RegionComputers = new List<MissionSpawnRegionComputer>();
        /// <summary>The story sequences' titles (the map's sequence text).</summary>
        public SequenceTextTable SequenceTitles;
        public readonly List<MissionSpawnComputer> MapComputers = new List<MissionSpawnComputer>();
        public MissionReward Coins, Medal, AmmoCrate, ScientistMedals;

        private void Campaigns()
        {
            // Rewards: a mission gives a main reward (coins or a medal) and a secondary one (an ammo crate or coins).
            MissionRewardType coinsType = Asset<MissionRewardType>("CoinsType"), medalType = Asset<MissionRewardType>("MedalType"),
                ammoType = Asset<MissionRewardType>("AmmoType");
            Coins = Asset<MissionReward>("Coins").Set("_rewardType", coinsType).Set("_amount", 150);
            Medal = Asset<MissionReward>("Medal").Set("_rewardType", medalType).Set("_amount", 1);
            AmmoCrate = Asset<MissionReward>("Ammo Crate").Set("_rewardType", ammoType).Set("_amount", 1);
            // A mission's medals go to the party member picked (ApplyMedalTransition, Scene.Rewards); an outpost medal goes to the run's
            // purse (ApplyMissionReward), to be given at the outpost.
            MissionRewardType purseMedalType = Asset<MissionRewardType>("PurseMedalType");
            Shared<ApplyMissionReward>().Set("_coinsReward", coinsType).Set("_medalsReward", purseMedalType).Set("_ammoReward", ammoType)
                .Set("_reinforcementReward", Asset<MissionRewardType>("ReinforcementType"));

            // The regions: their missions (the boss's last), the completion pools by boss kills, the layouts (entry nodes).
            RegionSheet outskirts = Region("Desert Outskirts", new[] { "1A", "1B" },
                new[] { "Desert Patrol", "Oasis Raid", "Rescue the Scientist", "Tani Oh" },
                new[] { "Desert Patrol", "Oasis Raid", "Sandworm Nest", "Rescue the Scientist", "Tani Oh" });
            RegionSheet town = Region("Desert Town", new[] { "2A" }, new[] { "Town Sweep", "Market Ambush", "Rooftop Chase", "Secret Documents", "Iron Nokana" });
            RegionSheet edge = Region("Jungle Edge", new[] { "1A" }, new[] { "River Crossing", "Canopy Watch", "Huge Hermit" });
            RegionSheet temple = Region("Jungle Temple", new string[0], new[] { "Temple Gates", "Idol Hunt", "Aeshi Nero" });
            RegionSheet fortress = Region("Rebel Fortress", new[] { "1A" }, new[] { "Fortress Walls", "Armory Raid", "General Morden" });
            // Rescuing the scientist earns two medals, whatever was beaten before, and its secondary objective an outpost medal.
            ScientistMedals = Asset<MissionReward>("Scientist's Medals").Set("_rewardType", medalType).Set("_amount", 2);
            Missions["Rescue the Scientist"].Set("_rewards", new List<MissionReward> { ScientistMedals }).Set("_secondaryRewards",
                new List<MissionReward> { Asset<MissionReward>("Outpost Medal").Set("_rewardType", purseMedalType).Set("_amount", 1) });
            Shared<MissionVariantTagsTable>().Get<IList>("_entries").Add(Entry("SEntry", typeof(MissionVariantTagsTable),
                ("mission", Missions["Desert Patrol"]), ("tags", new List<string> { "Day", "Night" })));

            DesertWay = Campaign("Desert Way", outskirts, town);
            JungleWay = Campaign("Jungle Way", edge, temple);
            FinalWay = Campaign("Final Way", fortress);
            Shared<MissionsTable>().Get<List<MissionSheet>>("_sheets").AddRange(Missions.Values);
            AllCampaigns.Set(new[] { DesertWay, JungleWay, FinalWay });
            Shared<CampaignsTable>().Get<List<CampaignSheet>>("_campaigns").AddRange(AllCampaigns.GetValue);
            Shared<CampaignsUnclockRule>().Get<List<CampaignSheet>>("_order").AddRange(AllCampaigns.GetValue);
            foreach ((CampaignSheet way, string text) in new[] { (DesertWay, "Sand, scorpions and rebel outposts"),
                         (JungleWay, "Rivers, ruins and what hides in them"), (FinalWay, "Storm the rebel fortress") })
                AddEntry(Shared<CampaignTextTable>(), "_entries", way, new LocalizedStringHandler("Campaigns", text));

            // The full run: two ways (the second opens once a region-1 boss was beaten), each the same at both levels, then the final way.
            var regionOneBoss = Asset<FirstRunCampaignCondition>("RegionOneBossBeaten").Set("_validMissions", new List<MissionSheet> { Missions["Tani Oh"], Missions["Huge Hermit"] });
            var regionTwoBoss = Asset<FirstRunCampaignCondition>("RegionTwoBossBeaten").Set("_validMissions", new List<MissionSheet> { Missions["Iron Nokana"], Missions["Aeshi Nero"] });
            var structure = Shared<FullRunStructure>().Set("_completedRegion1", regionOneBoss).Set("_completedRegion2", regionTwoBoss);
            Type leveled = typeof(FullRunStructure).GetNestedType("LeveledCampaignSheet", System.Reflection.BindingFlags.NonPublic);
            object Way(CampaignSheet sheet) => Activator.CreateInstance(leveled).Set("leveledCampaign", new List<CampaignSheet> { sheet, sheet });
            IList ways = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(leveled));
            ways.Add(Way(DesertWay));
            ways.Add(Way(JungleWay));
            structure.Set("_ways", ways).Set("_final", Way(FinalWay));

            // The narration sequence: the scientist is rescued in the outskirts, then the documents are found in town.
            var sequence = Asset<RegionSequenceSheet>("Desert Story")
                .Set("_completed", Asset<FirstRunCampaignCondition>("DesertStoryDone").Set("_validMissions", new List<MissionSheet> { Missions["Secret Documents"] }))
                .Set("_excludesPool", Pool("Desert Story Missions", "Rescue the Scientist", "Secret Documents"));
            sequence.Get<List<RegionSequenceSheet.RegionSequenceEntry>>("_sequence").AddRange(new[]
            {
                new RegionSequenceSheet.RegionSequenceEntry { Region = outskirts, Mission = Missions["Rescue the Scientist"] },
                new RegionSequenceSheet.RegionSequenceEntry { Region = town, Mission = Missions["Secret Documents"] },
            });
            // The map's description of its step once the town is under way (the steps' first table).
            AddEntry(Shared<SequenceTextTable>(), "_entries", sequence, new LocalizedStringHandler("Sequences", "Find the secret documents in the town."));
            // Its title, shown on the map while it is under way.
            AddEntry(SequenceTitles = Asset<SequenceTextTable>("SequenceTitles"), "_entries", sequence, new LocalizedStringHandler("Sequences", "The desert's secret"));
            Shared<MacroNarrationStructure>().Set("_sequences", new List<RegionSequenceSheet> { sequence })
                .Set("_trueEndingSequences", Asset<RegionSequenceSheet>("True Ending").Set("_completed", Shared<TrueEndingCompleteCondition>()))
                .Set("_unlock", Asset<CampaignDialogCondition>("StoryCampaigns").Set("_campaigns", AllCampaigns.GetValue.ToList()).Set("_reference", CurrentCampaign));

            // The map's computers; medals are given once a boss was beaten (coins before, with an ammo crate beside).
            RegionComputers.AddRange(new MissionSpawnRegionComputer[]
            {
                Shared<RegionLayoutComputer>(), Shared<CompleteRegionMissionPoolComputer>(), Shared<NarrationSequenceMissionSpawnComputer>(),
            });
            var overrides = Shared<OverrideObjectivesMissionSpawnComputer>();
            overrides.Get<IList>("_entries").Add(Entry("SEntry", typeof(OverrideObjectivesMissionSpawnComputer),
                ("condition", Asset<FirstRunCampaignCondition>("BossBeaten").Set("_validMissions", Missions.Values.Where(m => m.IsBossMission).ToList())),
                ("reward", Medal), ("fallback", Coins)));
            overrides.Get<IList>("_secondaryFallbacks").Add(Entry("SSecondaryFallback", typeof(OverrideObjectivesMissionSpawnComputer),
                ("type", coinsType), ("secondary", AmmoCrate)));
            MapComputers.Add(overrides);

            // The car drives in from the left and out to the right.
            IntroCar.Set("_origin", new Vector3(-20, 0, 0)).Set("_trick", new Vector3(-10, 0, 0)).Set("_destination", Vector3.zero);
            OutroCar.Set("_origin", Vector3.zero).Set("_trick", new Vector3(10, 0, 0)).Set("_destination", new Vector3(20, 0, 0));
        }

        public readonly Dictionary<string, MissionSheet> Missions = new Dictionary<string, MissionSheet>();

        /// <summary>
        /// A region: its missions (the last one is its boss's), pooled by boss kills (the extra pool from one kill on); each
        /// starts in the room, to reach the exit (a boss to defeat) with a secondary objective, for XP; its icons, completed or not.
        /// </summary>
        private RegionSheet Region(string name, string[] entries, string[] missions, string[] afterBossKill = null)
        {
            foreach (string mission in missions.Concat(afterBossKill ?? new string[0]).Distinct().Where(m => !Missions.ContainsKey(m)))
            {
                bool boss = mission == missions.Last();
                Missions[mission] = Asset<MissionSheet>(mission).Set("_isBossMission", boss)
                    .Set("_rewards", boss ? new List<MissionReward> { Medal, Coins } : new List<MissionReward> { Coins, Medal })
                    .Set("_secondaryRewards", new List<MissionReward> { AmmoCrate, Coins })
                    .Set("_rooms", new List<string> { RoomId }).Set("_poolId", name).Set("_xp", boss ? 30 : 10)
                    .Set("_mainObjective", boss ? DefeatBoss : ReachExit).Set("_secondaryObjectives", new List<MissionObjective>(SecondaryObjectives));
            }
            var pools = new List<MissionPool> { Pool(name + " 0", missions) };
            if (afterBossKill != null) pools.Add(Pool(name + " 1", afterBossKill));
            return Asset<RegionSheet>(name).Set("_completionPools", pools)
                .Set("_layouts", entries.Select(e => new RegionSheet.SLayout(e)).ToList())
                .Set("uncompletedIcon", Icon(name)).Set("completedIcon", Icon(name + " cleared"));
        }

        /// <summary>An icon (a region's, a weapon system's, a character's): blank art under its name.</summary>
        private static Sprite Icon(string name)
        {
            Sprite icon = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            icon.name = name;
            return icon;
        }

        private MissionPool Pool(string name, params string[] missions)
        {
            return Asset<MissionPool>(name).Set("_missions", missions.Select(m => Missions[m]).ToList());
        }

        private static CampaignSheet Campaign(string name, params RegionSheet[] regions)
        {
            return Asset<CampaignSheet>(name).Set("_regions", regions.ToList());
        }

        /// <summary>An entry of a table's private list type, with its fields set.</summary>
        private static object Entry(string type, Type owner, params (string field, object value)[] fields)
        {
            object entry = Activator.CreateInstance(owner.GetNestedType(type, System.Reflection.BindingFlags.NonPublic));
            foreach ((string field, object value) in fields) entry.Set(field, value);
            return entry;
        }
    }
}
