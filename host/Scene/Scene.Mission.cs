using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Alert;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.StrategicMap;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.UI;
using TMPro;
using UnityEngine;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 9, 10, 11 and 30: a mission previewed, started (the tactic map prepared, the bombings), played turn by turn
    /// from the host's lines, resumed from a save, and ended (its result: objectives, rewards, XP, alert); then the level ups
    /// and the medal reward (jobs 12 and 16).
    /// </summary>
    internal partial class Scene
    {
        private StateController _mission;
        private PublicStateActivator _defeat;
        private PerformRescuePrisoner _rescue;
        private Rentetor.ValleLia.PlayerRun.Narration.EvaluateDialogConditionsTransition _missionWonDialogs;

        private TacticMapFlowManager MissionFlow => Shared<TacticMapFlowManager>();

        /// <summary>The preview, the mission and its result; returns the result screen.</summary>
        private StateController BuildMission(StateController map, StateController preview, StateController endRun,
            TransitionView saveRun, out StateController mission, out PublicStateActivator skip, out PublicStateActivator defeat)
        {
            GameAssets a = Assets;
            GameContent c = Content;
            mission = _mission = AddState<StartMissionController>("Mission");
            var resume = AddState<ResumeMissionController>("ResumeMission");
            var result = AddState<ScreenState>("MissionResult");

            // The tactic map: its grid, its graph (rooms, units, prisoners), its camera; the flow's post-processors.
            var graph = Node("TacticMap", Root.transform).Add<TacticMapGraph>().Set("_prisonerSpawn", Shared<PowSpawnComputer>()).Set("_pow", c.Pow);
            var tilemap = Node("Tilemap", Root.transform).Add<TilemapGraph>().Set("_grid", Node("Grid", Root.transform).Add<Grid>());
            var save = Shared<SaveDataFlowPostProcessor>();
            MissionFlow.Set("_tacticMap", graph).Set("_camera", Node("Camera", Root.transform).Add<TacticMapCamera>().Set("_map", graph))
                .Set("_enemyParty", a.EnemyUnits).Set("_random", a.MapRandom)
                .Set("_campaignCompletionCount", Asset<IntValue>("CampaignCompletionCount")).Set("_regionsWonInRunCount", Asset<IntValue>("RegionsWonInRunCount"))
                .Set("_startPostProcessors", new List<FlowPostProcessor> { BuildCombat(mission), Shared<BombingsFlowPostProcessor>(), save, Shared<FillMacroStrategicAssetList>() })
                .Set("_resumePostProcessors", new List<FlowPostProcessor> { Shared<RestoreBombingsEffectFlowPostProcessor>() })
                .Set("_turnEndPostProcessors", new List<FlowPostProcessor> { save, Shared<CharacterNarrationReactionTurnEndFlowPostProcessor>(),
                    Shared<Rentetor.ValleLia.PlayerRun.Narration.EvaluateDialogConditionsTransition>() })
                .Set("_endPostProcessors", new List<FlowPostProcessor> { Shared<ProgressMissionEndFlowPostProcessor>() });
            Shared<CharacterInstanceFactory>().Set("_enemyParty", a.EnemyUnits).Set("_health", c.Health).Set("_characters", a.Characters).Set("_enemies", c.Enemies);
            var unload = Transition<UnloadTacticMapDependenciesTransition>("UnloadTacticMapDependencies").Set("_characterList", a.Characters);
            var clear = Transition<ClearTacticMap>("ClearTacticMap");
            var initParty = Root.transform.GetComponentInChildren<InitPlayerParty>(true);

            // 9. The preview: the mission, its rewards and objectives, its room, the bombings, the boss countdown, the alert.
            Transform p = preview.transform;
            Text("Title", p, "Mission preview");
            var view = Node("Preview", p).Add<MissionSheetUI>();
            Transform v = view.transform;
            Summary(v);
            Node("Secondary", v).Add<MissionPickedSecondaryObjectiveView>().Set("_text", Node("SecondaryObjective", v).Add<RentetorText>());
            Node("Room", v).Add<MissionPreview>().Set("_grid", Node("RoomGrid", v).Add<Grid>()).Set("_cameraRoot", Node("CameraRoot", v).transform);
            var bombing = Node("Bombings", v);
            var hasBombings = Flag(Text("HasBombings", bombing.transform, "Bombings are under way!"));
            bombing.Add<BombingsUI>().Set("_hasBombings", hasBombings)
                .Set("_missionsLeftBeforeBombings", Count(bombing.transform, "MissionsLeft", "{0} mission(s) left before the bombings"))
                .Set("_maxHpMalus", Count(bombing.transform, "MaxHpMalus", "Max HP malus: {0}"))
                .Set("_bombingsLevel", Count(bombing.transform, "Level", "Bombings level {0}"));
            Node("BossCountdown", v).Add<BossTriggerCountdownView>()
                .Set("_missionsCompleted", Count(v, "MissionsWon", "{0} mission(s) won in the region"))
                .Set("_missionsLeftBeforeTrigger", Count(v, "MissionsLeft", "{0} mission(s) left before the boss"));
            GameObject alert = Node("Alert", v), levelRoot = Node("AlertLevel", alert.transform);
            alert.Add<MissionAlertPointsPreview>().Set("_root", alert).Set("_alertLevelRoot", levelRoot)
                .Set("_levelText", Node("AlertLevelText", levelRoot.transform).Add<RentetorText>()).Set("_levelFormat", "Alert level {0} -> {1}")
                .Set("_detailsText", Node("AlertDetails", alert.transform).Add<RentetorText>());
            var biome = Transition<SetMissionBiomeTransition>("SetMissionBiome").Set("_desertTown", c.DesertWay).Set("_desertRuins", c.DesertWay)
                .Set("_jungle", c.JungleWay).Set("_city", c.FinalWay);
            // The enemies' spawn reads the way's wins and the ways completed in the run (its room profile), set as the mission starts.
            var completions = Transition<SetCampaignCompletionCountTransition>("SetCampaignCompletionCount")
                .Set("_campaignCompletionCount", MissionFlow.Get<IntValue>("_campaignCompletionCount")).Set("_regionsWonInRunCount", MissionFlow.Get<IntValue>("_regionsWonInRunCount"));
            Activator<LButtonStateActivator>(Button("Start", p), mission, new TransitionView[] { biome, initParty, completions, Transition<PrepareTacticMap>("PrepareTacticMap"),
                Transition<PlayAudioTransition>("MissionAudio").Set("_music", Shared<MissionMusicProvider>()).Set("_ambiance", Shared<MissionAmbianceProvider>()) });

            // 9, 30. The mission: its summary, its units; the tester's tactic-map menu; a rescue as the tactic map runs it.
            Transform t = mission.transform;
            Text("Title", t, "Mission");
            Summary(t).Set("_playing", true).Set("_enemies", a.EnemyUnits).Set("_weaponMods", WeaponMods());
            Coins(t);
            Node("TacticMapAdmin", t).Add<PlayerRunTacticMapAdminInterface>().Set("_strategicAssets", c.AllStrategicAssets.GetValue.ToList());
            Text("AssetsTitle", t, "Strategic assets:");
            GameObject assets = Node("Assets", t), asset = Entry();
            Node("AvailableAssets", Root.transform).Add<StrategicAssetAvailableView>(); // kept up to date before the mission's start post-processors
            assets.Add<SpecialActionProxySelector>().Unwired("_selected")
                .Pooled("_pooler", asset.Add<SelectorItem<SpecialActionProxy>>().Set("_label", asset.transform.GetComponentInChildren<TMP_Text>(true)), assets.transform);
            Shared<SpecialActionUiContextList>(); // the party's assets to replace one (Scene.Rewards), made first as the shared one
            var uses = Asset<SpecialActionUiContextList>("MissionAssetUses");
            AssetUses(Node("AssetUses", t).Add<SpecialActionUiContextSelector>().Set("_entries", uses).Unwired("_selected"));
            _assetUses = Shared<FillMacroStrategicAssetList>().Set("_availableAssets", a.PlayerStrategicAssets).Set("_contextsList", uses);
            _rescue = Node("RescuePrisoner", Root.transform).Add<PerformRescuePrisoner>().Set("_playerParty", a.PlayerUnits)
                .Set("_prisonerRescueXP", Asset<IntValue>("PrisonerRescueXP").Set("_value", 5)).Set("_prisonerRescueCoins", Asset<IntValue>("PrisonerRescueCoins").Set("_value", 50))
                .Set("_consumeActionPoint", Asset<BoolValue>("RescueConsumesActions").Set("_value", true))
                .Set("_xpFeedback", new LocalizedStringHandler("Feedback", "+{count} XP")).Set("_coinsFeedback", new LocalizedStringHandler("Feedback", "+{count} coins"))
                .Set("_countDescription", Asset<LocalizeVariableDescription>("count")).Set("_nadia", a.Characters.GetValue[3]);

            // 11. Skip Mission: won; the victory's save data, the dialog conditions (a mission won's own, with their evaluator), the map cleared
            // (saved once the result is given: a quit before goes back to the mission under way).
            // A defeat (or Lose Run): the defeat's save data.
            _missionWonDialogs = Asset<Rentetor.ValleLia.PlayerRun.Narration.EvaluateDialogConditionsTransition>("EvaluateMissionWonDialogConditions")
                .Set("_conditionsTable", c.MissionWonConditions);
            WireAssets(_missionWonDialogs);
            var victory = Transition<MissionEnd>("MissionVictory").Set("_victory", true);
            skip = Node("SkipMission", t).Add<PublicStateActivator>().Set("_target", result).Set("_transitions", new List<TransitionView>
            {
                victory, Transition<MissionVictorySaveDataTransition>("MissionVictorySaveData").Set("_enemyParty", a.EnemyUnits)
                    .Set("_tacticMapContextRewind", a.Save.Get<TacticMapContext>("_tacticMapContextRewind")),
                Transition<PostProcessTransition>("EvaluateDialogConditions").Set("_postProcessors", new List<FlowPostProcessor>
                    { Shared<Rentetor.ValleLia.PlayerRun.Narration.EvaluateDialogConditionsTransition>(), _missionWonDialogs }), clear, unload,
            });
            defeat = _defeat = Node("Defeat", t).Add<PublicStateActivator>().Set("_target", endRun).Set("_transitions", new List<TransitionView>
                { Transition<MissionEnd>("MissionDefeat"), Transition<MissionDefeatSaveDataTransition>("MissionDefeatSaveData"), clear, unload });

            // 11. The result: the objectives done or failed, the XP each character gains; Continue gives the rewards, XP and alert, and keeps
            // the rewards earned for the screens after (saved once the medals are handed out).
            Transform r = result.transform;
            Text("Title", r, "Mission result");
            GameObject reward = Prefab("Reward");
            reward.Add<MissionRewardNameView>().Set("_text", Text("Name", reward.transform));
            Summary(r).Set("_result", true).Set("_reward", reward.Add<MissionResultRewardUiController>().Set("_ui", reward.Add<MissionRewardUiView>().Unwired("_reference")));
            // Each objective's reward, with a transition a reward type: its icon flies to the rewards' place as the reward is applied.
            var rewardTarget = Asset<Rentetor.Tools.References.TransformReference>("RewardTarget");
            rewardTarget.SetObject(Node("RewardTarget", r).transform);
            MissionResultObjectiveTransition Objective(string name, MissionRewardReference objectiveReward)
            {
                var objective = Node(name, r).Add<MissionResultObjectiveTransition>()
                    .Set("_completedTransition", Show(r, name + "Completed", name + " completed")).Set("_failedTransition", Show(r, name + "Failed", name + " failed"));
                objective.gameObject.Add<MissionRewardUiView>().Set("_reference", objectiveReward);
                foreach (MissionRewardType type in AllAssets().OfType<MissionReward>().Select(m => m.RewardType).Distinct())
                {
                    GameObject icon = Node(type.name + "Icon", objective.transform, false);
                    icon.transform.localPosition = new Vector3(0f, -100f, 0f);
                    TMP_Text text = icon.Add<TextMeshProUGUI>();
                    icon.Add<MissionRewardNameView>().Set("_text", text);
                    icon.Add<RewardFlightView>().Set("_text", text);
                    Node(type.name, objective.transform).Add<MissionResultObjectiveRewardTransition>().Set("_rewardType", type).Set("_toMove", icon.transform)
                        .Set("_target", rewardTarget).Set("_smoothTime", new FloatValueRef(0.1f)).Set("_maxSpeed", new FloatValueRef(1000f)).Set("_precision", 1f);
                }
                return objective;
            }
            var characters = BuildXpList(r);
            var afterMission = _afterMission = AddState<ScreenState>("AfterMission").Set("_passThrough", true);
            BuildLevelUp("LevelUp", afterMission, out _);
            BuildRewards(afterMission, map, saveRun);
            Activator<LButtonStateActivator>(Button("Continue", r), BuildMedalRecipient(afterMission, saveRun), new TransitionView[]
            {
                Transition<ApplyObjectivesRewardsTransition>("ApplyObjectivesRewards").Set("_mainObjective", Objective("MainObjective", a.MainReward))
                    .Set("_secondaryObjectives", Objective("SecondaryObjective", a.SecondaryReward)),
                Transition<ApplyMissionXPTransition>("ApplyMissionXP").Set("_selector", characters),
                Transition<ApplyMissionAlertTransition>("ApplyMissionAlert"), Transition<TryLevelUpAlertTransition>("TryLevelUpAlert"),
                EarnedRewards(EarnedRewardsTransition.EStep.Keep),
            });

            // 10. Resume: the map set up again, then the mission restored from the save.
            Node("Resume", resume.transform).Add<StateActivator>().Set("_target", mission).Set("_autoActivation", true)
                .Set("_transitions", new List<TransitionView> { initParty, Transition<RestoreOnGoingMissionTransition>("RestoreOnGoingMission")
                    .Set("_selectedMissionSecondaryReward", a.SecondaryReward).Set("_parties", new List<CharacterParty> { a.PlayerUnits, a.EnemyUnits })
                    .Set("_setMissionBiomeTransition", biome).Set("_graph", tilemap) });
            _resumeMission = resume;
            return result;
        }

        private StateController _resumeMission;

        /// <summary>The decision after a won mission's result and its medals: its level ups, then its rewards.</summary>
        private StateController _afterMission;

        /// <summary>The party's characters, each with the XP it gains.</summary>
        private CharacterSelector BuildXpList(Transform parent)
        {
            GameObject list = Node("Party", parent);
            GameObject entry = Entry();
            var sheet = entry.Add<CharacterSheetUI>();
            CanvasFade gained = Panel("Gained", entry.transform);
            entry.Add<GiveXPCharacterTransition>().Set("_gainedFade", gained).Set("_gainedXPText", Node("GainedXp", entry.transform).Add<RentetorText>())
                .Set("_currentXPText", Node("Xp", entry.transform).Add<RentetorText>()).Set("_currentXpFormat", "XP {0}/{1}")
                .Set("_progressSpeed", new FloatValueRef(0f));
            ResultCharacter(entry.transform);
            var item = entry.Add<CharacterSelectorItem>().Set("_ui", sheet).Set("_label", entry.transform.GetComponentInChildren<TMP_Text>(true));
            return list.Add<CharacterSelector>().Set("_entries", _partyCharacters).Pooled("_pooler", item, list.transform);
        }

        private MissionScreenView Summary(Transform parent) => Node("Summary", parent).Add<MissionScreenView>().Set("_secondaryReward", Assets.SecondaryReward);

        /// <summary>A count shown through a format.</summary>
        private static IntTarget Count(Transform parent, string name, string format) =>
            Node(name + "Count", parent).Add<IntTarget>().Set("_text", Text(name, parent)).Set("_format", format);

        /// <summary>A mark shown by its transition (an animation of its screen in the game).</summary>
        private TransitionView Show(Transform parent, string name, string text)
        {
            GameObject mark = Text(name, parent, text).gameObject;
            mark.SetActive(false);
            return Node("Show" + name, parent).Add<ShowTransition>().Set("_target", mark);
        }

        #region The tactic map's events (host lines)

        private bool InMission(out string error)
        {
            error = Flow.Current != _mission || Flow.IsTransitionRunning ? "no mission under way" : Shared<FsmPause>().Paused ? "the game is paused" : null;
            return error == null;
        }

        /// <summary>`turn`: the turn ends.</summary>
        public string EndTurn()
        {
            if (InMission(out string error)) Flow.StartCoroutine(MissionFlow.EndTurn());
            return error;
        }

        /// <summary>`defeat`: the party falls in combat.</summary>
        public string Defeat()
        {
            if (InMission(out string error)) _defeat.RequestNextState();
            return error;
        }

        /// <summary>`rescue UNIT`: the unit frees the prisoner on its node.</summary>
        public string Rescue(string unitName)
        {
            if (!InMission(out string error)) return error;
            CharacterInstance unit = Assets.PlayerUnits.AllInstances.FirstOrDefault(u => u.Sheet.UniqueId == unitName);
            if (unit == null) return $"no unit {unitName} in the mission";
            Shared<CharacterInstanceReference>().SetObject(unit);
            Shared<NodeReference>().SetObject(unit.CurrentNode);
            Flow.StartCoroutine(_rescue.Run());
            return null;
        }

        /// <summary>`asset UNIT NAME`: the unit uses the party's strategic asset NAME (the special action's post-processors run).</summary>
        public string UseAsset(string unitName, string assetName)
        {
            if (!InMission(out string error)) return error;
            if (!Assets.PlayerUnits.AllInstances.Any(u => u.Sheet.UniqueId == unitName)) return $"no unit {unitName} in the mission";
            SpecialActionProxy asset = Assets.PlayerStrategicAssets.GetValue.FirstOrDefault(a => a.UniqueId == assetName);
            if (asset == null) return $"no strategic asset {assetName} to use";
            var context = new SAContext { selectedSpecialAction = asset };
            if (Shared<DecreaseStrategicAssetsUsesLeftPostProcessor>().GetPostProcess(context, out IEnumerator routine) && routine != null)
                Flow.StartCoroutine(routine);
            _assetUses.GetPostProcess(out _);
            return null;
        }

        /// <summary>Job 15: the party's assets usable in the mission, listed with their uses left (at its start, and after each use).</summary>
        private FlowPostProcessor _assetUses;

        #endregion
    }
}
