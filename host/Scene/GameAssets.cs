/*
 * Gets the game's shared assets by name through Wiring's Asset and Shared helpers, and fills their
 * fields by field name so the player save points at the particular narration, map context, random
 * thread, stat table and option sheet assets it expects. The public fields are field initializers,
 * which run before the constructor body, so the constructor can hand them to the save and to the
 * contexts. Each Set call returns its object, which lets the constructor chain one Set after
 * another on the same asset. Both tactic map contexts and the shared objectives context are given
 * the same two reward references.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.Options;
using Rentetor.Tools.Stats;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.PlayerRun.Profiles;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.EnemyReinforcements;
using Rentetor.ValleLia.TacticMap.Objectives;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>The game's assets (what the project's .asset files hold), created and wired as the editor saved them.</summary>
    internal class GameAssets
    {
        public readonly PlayerSave Save = Asset<PlayerSave>("PlayerSave");
        public readonly ProfilesData Profiles = Asset<ProfilesData>("ProfilesData");
        public readonly ProfileReference ActiveProfile = Asset<ProfileReference>("ActiveProfile");
        public readonly ProfileReference ProfileToDelete = Asset<ProfileReference>("ProfileToDelete");
        public readonly ProfileListValue AllProfiles = Asset<ProfileListValue>("AllProfiles");
        /// <summary>
        /// The master and map random threads are kept as fields because the constructor hands them
        /// to the save, and the map thread also to the strategic map.
        /// </summary>
        public readonly RandomThreadAsset MasterRandom = Asset<RandomThreadAsset>("MasterRandom");
        public readonly RandomThreadAsset MapRandom = Asset<RandomThreadAsset>("MapRandom");
        public readonly PartySaveData Party = Asset<PartySaveData>("PlayerParty");
        public readonly Purse Purse = Asset<Purse>("Purse");
        public readonly CharacterList Characters = Asset<CharacterList>("PlayerCharacters");
        public readonly CharacterParty PlayerUnits = Asset<CharacterParty>("PlayerUnits");
        public readonly CharacterParty EnemyUnits = Asset<CharacterParty>("EnemyUnits");
        /// <summary>
        /// These two selected-reward references are shared by both tactic map contexts and by the
        /// objectives context, so a reward set through one of them is seen by all three.
        /// </summary>
        public readonly MissionRewardReference MainReward = Asset<MissionRewardReference>("SelectedMainReward");
        public readonly MissionRewardReference SecondaryReward = Asset<MissionRewardReference>("SelectedSecondaryReward");
        public readonly SpecialActionProxyList PlayerStrategicAssets = Asset<SpecialActionProxyList>("PlayerStrategicAssets");

        public GameAssets()
        {
            // The save's parts of which the game has several; its other fields get the game's one asset of their type.
            Save.Set("_fullRunNarration", Asset<NarrationSaveData>("FullRunNarration"))
                .Set("_narration", Asset<NarrationSaveData>("NarrationSaveData"))
                .Set("_tacticMapContext", Asset<TacticMapContext>("TacticMapContext"))
                .Set("_tacticMapContextRewind", Asset<TacticMapContext>("TacticMapContextRewind"))
                .Set("_activeProfile", ActiveProfile)
                .Set("_masterRandom", MasterRandom)
                .Set("_randoms", new List<RandomThreadAsset> { MapRandom, Asset<RandomThreadAsset>("RewardRandom") })
                .Set("_macroCharacterStats", Asset<CharacterStatTable>("MacroCharacterStats"))
                .Set("_fullRunCharacterStats", Asset<CharacterStatTable>("FullRunCharacterStats"))
                .Set("_campaignCharacterStats", Asset<CharacterStatTable>("CampaignCharacterStats"))
                .Set("_tacticmapCharacterStats", Asset<CharacterStatTable>("TacticMapCharacterStats"))
                .Set("_systemOptions", Asset<OptionSheet>("SystemOptions"))
                .Set("_profileOptions", Asset<OptionSheet>("ProfileOptions"));

            // The mission's sides and its two rewards, wherever the game holds both; the objectives and reinforcements under way.
            foreach (TacticMapContext context in new[] { Save.Get<TacticMapContext>("_tacticMapContext"), Save.Get<TacticMapContext>("_tacticMapContextRewind") })
                context.Set("_mainReward", MainReward).Set("_secondaryReward", SecondaryReward);
            Shared<ObjectivesContext>().Set("_mainReward", MainReward).Set("_secondaryReward", SecondaryReward);
            // The reference assets are pointed at the shared contexts, so code that reaches the
            // objectives or the reinforcements through a reference gets the same object that
            // Shared returns.
            Shared<ObjectivesContextReference>().SetObject(Shared<ObjectivesContext>());
            Shared<EnemyReinforcementsContextReference>().SetObject(Shared<EnemyReinforcementsContext>());

            // The map's seed is drawn from the run's map random.
            Shared<StrategicMapContext>().Set("_random", MapRandom);

            // The run's narration structure and its conditions (the true ending), which the full run saves.
            Shared<MacroNarrationStructure>()
                .Set("_unlock", Shared<UnlockAllDialogsCondition>())
                .Set("_unlockTrueEnding", Shared<UnlockTrueEndingCondition>())
                .Set("_trueEndingComplete", Shared<TrueEndingCompleteCondition>());
        }
    }
}
