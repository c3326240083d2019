using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Campaign;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.PlayerRun.StrategicMap;
using Rentetor.ValleLia.TeamSelection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>Job 5: way (campaign) selection after team selection, with the car's intro and outro; Go selects the way and sets its map up.</summary>
    internal partial class Scene
    {
        /// <summary>The transitions into way selection (after the party is set up).</summary>
        private TransitionView[] _enterWaySelection;

        private StateController _waySelection;

        /// <summary>The run's entry (Continue's, and Go's on way selection): it reports the run started or resumed to the platform.</summary>
        private StateController _continueRun;

        private void BuildCampaignSelection(StateController menu, TransitionView saveRun, TransitionView saveMeta, CharacterReference leader, TeamConfig team,
            CharacterList party)
        {
            GameAssets a = Assets;
            GameContent c = Content;
            var ways = Asset<CampaignSheetList>("Ways");
            var available = Asset<CampaignSheetList>("AvailableWays");
            var unlocked = Asset<CampaignSheetList>("UnlockedCampaigns");
            var selected = Asset<CampaignSheetReference>("SelectedWay");
            _waySelection = AddState<ScreenState>("WaySelection");
            _continueRun = AddState<ProgressRunController>("ProgressRun");
            var continueDecision = AddState<ScreenState>("ContinueRun").Set("_passThrough", true);
            Transform w = _waySelection.transform;

            // The car: the leader drives, the team rides; it drives in with the intro and out with the outro.
            var car = Node("Car", Root.transform).Add<CampaignSelectionCarAnimation>().Set("_startCarAnimationFramesCount", new Values.IntValueRef(8));
            var passengers = car.Get<System.Collections.IList>("_passengers");
            for (int i = 0; i < 3; i++) passengers.Add(System.Activator.CreateInstance(passengers.GetType().GetGenericArguments()[0], true));
            CampaignCarAnimation Drive(string name, CampaignCarConfiguration path) =>
                Node(name, Root.transform).Add<CampaignCarAnimation>().Set("_configuration", path).Set("_car", car.transform);
            var intro = Transition<CampaignSelectionIntro>("CampaignSelectionIntro").Set("_cameraFocus", Node("CameraFocus", Root.transform).transform)
                .Set("_introCarConfig", c.IntroCar).Set("_introLerp", Drive("IntroDrive", c.IntroCar)).Set("_carAnimation", car);
            var outro = Transition<CampaignSelectionOutro>("CampaignSelectionOutro").Set("_outroLerp", Drive("OutroDrive", c.OutroCar)).Set("_carAnimation", car);

            // Transitions: the meta list (unlocked campaigns), the run's ways, then the intro; Go selects and sets up.
            var campaignInit = Transition<CampaingSelectionInitTransition>("CampaingSelectionInit").Set("_selectedCampaign", selected).Set("_availableCampaigns", unlocked);
            var wayInit = Transition<WaySelectionInitTransition>("WaySelectionInit").Set("_selectedWay", selected).Set("_allWays", ways)
                .Set("_availableWays", available).Set("_staticAllWays", c.AllCampaigns);
            _enterWaySelection = new TransitionView[] { campaignInit, wayInit, intro };
            StateController map = BuildStrategicMap(menu, saveRun, saveMeta, out TransitionView setUpCampaign);
            var selectCampaign = Transition<SelectCampaignTransition>("SelectCampaign").Set("_selectedCampaign", selected).Set("_save", a.Save);

            // 5. The ways, each with its flags; picking one shows it; Go once it is one of the ways open.
            Text("Title", w, "Pick your way");
            Text("Driver", w, "Driver:");
            CharacterName(Node("Leader", w).Add<CharacterSheetUI>().Set("_reference", leader).gameObject);
            ConditionLine(w, "TarmaDrives", "Tarma: Hands off the wheel, this engine is mine.", Content.TarmaLeads.Set("_reference", leader));
            CharacterList(w, "Party", party, Asset<CharacterReference>("SelectedCharacter"));
            GameObject list = Node("Ways", w);
            GameObject entry = Entry();
            var entryView = entry.Add<CampaignSheetUI>();
            Transform e = entry.transform;
            CampaignName(e);
            var regionCount = Node("Regions", e).Add<RentetorText>();
            regionCount.gameObject.Add<CampaignRegionTextView>().Set("_region", regionCount);
            Node("Completed", e).Add<IsCompletedWayView>().Set("_isCompleted", Flag(Text("IsCompleted", e, "(completed)")))
                .Set("_isLastCompleted", Flag(Text("IsLastCompleted", e, "(last completed)")));
            Node("Visited", e).Add<IsVisitedWayView>().Set("_isVisited", Flag(Text("IsVisited", e, "(visited)")));
            Node("Final", e).Add<IsFinalWayView>().Set("_isFinal", Flag(Text("IsFinal", e, "(final)")));
            Node("Picked", e).Add<EqualsReferenceCampaignView>().Set("_reference", selected).Set("_isEquals", Flag(Text("IsPicked", e, "(picked)")));
            Node("Open", e).Add<IsListContainsWayView>().Set("_list", available).Set("_contains", Flag(Text("IsOpen", e, "(open)")));
            Node("Unlocked", e).Add<CampaignSheetRegionInfoView>().Set("_availables", unlocked).Set("_isUnlocked", Flag(Text("IsUnlocked", e, "(unlocked)")));
            var item = entry.Add<CampaignSheetSelectorItem>().Set("_ui", entryView);
            // Each way's entry sits on its path; the final way's on its own.
            var roots = new List<Transform> { Node("Path1", list.transform).transform, Node("Path2", list.transform).transform };
            list.Add<WaySheetSelector>().Set("_entries", c.AllCampaigns).Set("_selected", selected).Set("_roots", roots)
                .Set("_finalRoot", Node("FinalPath", list.transform).transform).Pooled("_pooler", item, list.transform);

            // The picked way: name, number, text, region count, wins / losses / tries.
            var panel = Node("Way", w).Add<CampaignSheetUI>().Set("_reference", selected);
            Transform p = panel.transform;
            CampaignName(p);
            var index = Node("Index", p).Add<RentetorText>();
            index.gameObject.Add<CampaignSheetIndexView>().Set("_text", index).Set("_entries", ways);
            var text = LocalizedText(Node("Text", p));
            text.gameObject.Add<CampaignSheetTextView>().Set("_target", text);
            var count = Node("RegionCount", p).Add<IntTarget>().Set("_text", Text("Count", p)).Set("_format", "{0} regions to cross");
            count.gameObject.Add<CampaignSheetRegionCountView>().Set("_count", count);
            Text("Stats", p, "Wins, losses, tries:");
            p.gameObject.Add<CampaignSheetStatsView>().Set("_wins", Node("Wins", p).Add<RentetorText>())
                .Set("_losses", Node("Losses", p).Add<RentetorText>()).Set("_tries", Node("Tries", p).Add<RentetorText>());
            WayRegions(panel);

            // The next campaign to unlock, shown when there is one.
            LButton next = Button("NextUnlock", w);
            var hasNext = Node("HasNextUnlock", w).Add<BoolTarget>();
            hasNext.Get<List<GameObject>>("_targets").Add(next.gameObject);
            next.gameObject.Add<CampaignNextUnlock>().Set("_button", next).Set("_reference", selected).Set("_existNextUnlock", hasNext);

            var wayPicked = AddState<ScreenState>("WayPicked").Set("_passThrough", true);
            Activator<WaySelectionActivator>(Button("Go", w), wayPicked, new[] { outro, selectCampaign, setUpCampaign, saveRun })
                .Set("_selected", selected).Set("_available", available);
            Activator<LButtonStateActivator>(Button("Back", w), menu, new TransitionView[] { saveRun, saveMeta });
            Node("CampaignAdmin", w).Add<CampaignSelectionAdminInterface>().Set("_availableCampaigns", available).Set("_selectedCampaigns", selected)
                .Set("_intro", intro).Set("_outro", outro).Set("_carConfigurations", new List<CampaignCarConfiguration> { c.IntroCar, c.OutroCar })
                .Set("_teamConfig", team).Set("_partyData", a.Party);

            // The way's radio lines, set up on the way in (an intro, a way lost the last time).
            var setUpWayRadio = Transition<PostProcessTransition>("SetUpWayRadio").Set("_postProcessors", new List<FlowPostProcessor> { Shared<SetUpRadioTransmissionDialogPostProcessor>() });
            // A way picked once the full run has started (a way crossed) goes on with the run, through the radio; the first one starts it.
            Branch(wayPicked, _radioCheck, new TransitionView[] { setUpWayRadio }, new FsmCondition[] { Asset<IsFullRunStartedCondition>("IsFullRunStartedCondition") });
            Branch(wayPicked, _continueRun);
            // The run's entry: a new run (from way selection) goes on to the map, through the radio when the way has a line for its
            // start; a continued one to Continue's decision.
            var newRun = Asset<FsmExitStateCondition>("NewRunExit").Set("_exitState", wayPicked);
            var resumedRun = Asset<FsmExitStateCondition>("ContinueExit").Set("_exitState", menu);
            _continueRun.Set("_newGameExitStateCondition", newRun).Set("_continueExitStateCondition", resumedRun);
            Node("ToMap", _continueRun.transform).Add<StateActivator>().Set("_target", _radioCheck).Set("_transitions", new List<TransitionView> { setUpWayRadio })
                .Set("_conditions", new List<FsmCondition> { newRun }).Set("_autoActivation", true);
            Node("ToContinue", _continueRun.transform).Add<StateActivator>().Set("_target", continueDecision)
                .Set("_conditions", new List<FsmCondition> { resumedRun }).Set("_autoActivation", true);

            // Continue: the mission under way; else, when the run has its campaign (its map set up again from the saved seed), the step
            // the save holds: the level ups and rewards a won mission left to give, way selection after a way won (counted already),
            // else as after a mission's rewards (the end of the run, the outpost, the map); else way selection (the current campaign set
            // up from the save, which holds none).
            var savedStep = AddState<ScreenState>("SavedStep").Set("_passThrough", true);
            Branch(continueDecision, _resumeMission, new[] { setUpCampaign }, new FsmCondition[] { Shared<HasOnGoingMissionCondition>() });
            Branch(continueDecision, savedStep, new[] { setUpCampaign, EarnedRewards(EarnedRewardsTransition.EStep.Restore) },
                new FsmCondition[] { Shared<HasCampaignSelectedCondition>() });
            Branch(savedStep, _afterMission, conditions: new FsmCondition[] { Asset<ReferenceSetCondition>("RewardsLeft").Set("_reference", a.MainReward) });
            Branch(savedStep, AfterRadio, conditions: new FsmCondition[] { Shared<VictoryEndRunCondition>() });
            Branch(savedStep, _waySelection, _enterWaySelection, new FsmCondition[] { Shared<VictoryCampaignRunCondition>() });
            Branch(savedStep, AfterRadio);
            Branch(continueDecision, _waySelection, new[] { Transition<SetUpCurrentCampaignTransition>("SetUpCurrentCampaign").Set("_currentCampaign", c.CurrentCampaign) }
                .Concat(_enterWaySelection));
        }

        /// <summary>
        /// The picked way's regions, in order, a view each (handed its region by the way's view): its icon (the completed or
        /// uncompleted art), its boss fought and its boss beaten (the region completed) in the profile's campaign stats.
        /// </summary>
        private void WayRegions(CampaignSheetUI way)
        {
            Transform p = way.transform;
            Text("RegionsLabel", p, "Regions:");
            GameObject entry = Prefab("Region");
            Transform e = entry.transform;
            var view = entry.Add<RegionSheetUI>().Unwired("_reference");
            Node("Icon", e).Add<Image>();
            Node("Boss", e).Add<RegionSheetIsCompletedView>().Set("_campaign", way)
                .Set("_isVisited", Flag(Text("BossFought", e, "(boss fought)"))).Set("_isDefeated", Flag(Text("Completed", e, "(completed)")));
            var item = entry.Add<RegionUIController>().Set("_ui", view);
            GameObject list = Node("WayRegions", p);
            var regions = list.Add<RegionListControllerView>().Unwired("_regions").Pooled("_pooler", item, list.transform);
            p.gameObject.Add<CampaignRegionListControllerView>().Set("_regionsController", regions);

            // Each region's icon sits on its view: the views of the longest way are made up front, in the order the list takes them.
            var pooler = regions.Get<Pooler<RegionUIController>>("_pooler");
            var views = new List<RegionUIController>();
            pooler.FreeOrGetCount(views, Content.AllCampaigns.GetValue.Max(w => w.RegionCount));
            foreach (RegionUIController made in views) made.GetComponent<RegionSheetUI>().Unwired("_reference");
            var icons = views.Select(v => v.GetComponentInChildren<Image>(true)).ToList();
            pooler.FreeOrGetCount(views, 0);
            p.gameObject.Add<CampaignSheetRegionIconView>().Set("_images", icons);
        }

        /// <summary>The name of the campaign of the view above <paramref name="parent"/>.</summary>
        private static void CampaignName(Transform parent)
        {
            var name = Node("Name", parent).Add<RentetorText>();
            name.gameObject.Add<CampaignSheetNameView>().Set("_name", name);
        }
    }
}
