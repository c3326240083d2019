using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Inputs;
using Rentetor.ValleLia.Bosses.JupiterKing;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.StrategicMap;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 8 and 9: the strategic map of the selected campaign, its nodes built by the region computers; a node picked
    /// previews its mission; the map's admin menu (with job 12's level up); the end of the run (Scene.EndRun).
    /// </summary>
    internal partial class Scene
    {
        /// <summary>The transitions into the map: its campaign set up (a region reached gets its nodes), the selectable nodes' missions preloaded.</summary>
        private TransitionView[] _enterMap;

        /// <summary>The map scene: two regions of four nodes each (the entry, two mission nodes, the boss's node).</summary>
        private StateController BuildStrategicMap(StateController menu, TransitionView saveRun, TransitionView saveMeta, out TransitionView setUpCampaign)
        {
            GameContent c = Content;
            var map = AddState<ScreenState>("StrategicMap");
            var preview = AddState<ScreenState>("MissionPreview");
            Transform m = map.transform;
            var regions = new List<MapRegion>();
            for (int r = 1; r <= 2; r++)
            {
                var region = Node("Region" + r, m).Add<MapRegion>();
                var nodes = region.Get<List<StrategicMapNode>>("_nodes");
                foreach ((string id, EStrategicNodeType type) in new[] { ("A", EStrategicNodeType.Entry), ("B", EStrategicNodeType.Normal),
                             ("C", EStrategicNodeType.Normal), ("Boss", EStrategicNodeType.Boss) })
                    nodes.Add(Node(r + id, region.transform).Add<StrategicMapNode>().Set("_type", type).Set("_rect", new Rect(100 * nodes.Count, 100 * r, 80, 40)));
                regions.Add(region);
            }
            var toPreview = Node("ToPreview", m).Add<PublicStateActivator>().Set("_target", preview)
                .Set("_transitions", new List<TransitionView> { MissionLine(preview.transform) });
            var controller = Node("MissionSelection", m).Add<MissionSelectionController>().Set("_regions", regions)
                .Set("_regionComputers", c.RegionComputers).Set("_computers", c.MapComputers).Set("_selectedSecondaryReward", Assets.SecondaryReward)
                .Set("_preview", toPreview);
            setUpCampaign = Transition<SetUpCampaignTransition>("SetUpCampaign").Set("_currentCampaign", c.CurrentCampaign).Set("_controller", controller);
            _enterMap = new TransitionView[] { setUpCampaign, Transition<LoadTacticMapDependencies>("LoadTacticMapDependencies").Set("_controller", controller), StoryStep(m) };
            ConditionLine(m, "StoryHere", "Margaret: The story goes on in this region.", Content.StoryHere);
            ConditionLine(m, "StoryStarts", "Margaret: The story starts in these parts, with a scientist held here.", c.StoryStarts);
            ConditionLine(m, "StoryGoesOn", "Margaret: The scientist spoke of documents in this town.", c.StoryGoesOn);
            ConditionLine(m, "StoryLost", "Margaret: We lost the scientist's trail. The story waits for another run.", c.StoryLost);
            ConditionLine(m, "MinibossOnMap", "Margaret: A miniboss holds a node of this map.", c.MinibossOnMap);
            ConditionLine(preview.transform, "StoryNode", "Margaret: This one matters for the story.", c.StoryNode);
            ConditionLine(preview.transform, "MinibossNode", "Margaret: A miniboss leads this one.", c.MinibossNode);

            // 9. The campaign, the coins, the nodes (pick one to preview its mission).
            Text("Title", m, "Strategic map");
            CampaignName(Node("Campaign", m).Add<CampaignSheetUI>().Set("_reference", c.CurrentCampaign).transform);
            Coins(m);
            Medals(m);
            PartyPanel(m);
            Node("Nodes", m).Add<MapNodesView>().Set("_controller", controller);
            _enterMap = _enterMap.Append(MapRadioLine(m)).ToArray(); // 25. HQ's line on the map's radio
            Activator<LButtonStateActivator>(Button("Back", m), menu, new TransitionView[] { saveRun, saveMeta });

            // 12. The admin's level up, back to the map; the outpost and the end of the run.
            var afterLevelUp = AddState<ScreenState>("AfterAdminLevelUp").Set("_passThrough", true);
            StateController levelUp = BuildLevelUp("AdminLevelUp", afterLevelUp, out TransitionView pickAbilities);
            Branch(afterLevelUp, map, _enterMap);
            StateController outpost = BuildOutpost(saveRun);
            StateController endRun = BuildEndRun();

            StateController result = BuildMission(map, preview, endRun, saveRun, out StateController mission, out PublicStateActivator skip, out PublicStateActivator defeat);

            // 9. The tester's map menu; on the mission screen, its Skip Mission and Lose Run.
            PublicStateActivator Public(string name, StateController to, IEnumerable<TransitionView> transitions = null, params FsmCondition[] conditions) =>
                Node(name, m).Add<PublicStateActivator>().Set("_target", to).Set("_transitions", new List<TransitionView>(transitions ?? new TransitionView[0]))
                    .Set("_conditions", new List<FsmCondition>(conditions));
            // The admin's input actions (`input NAME`): MissionSelector opens or closes its mission list, the others do what its buttons do.
            Dictionary<string, InputAction> actions = new[] { "UnblockAll", "TriggerBoss", "RandomSeed", "LevelUp1", "LevelUp2", "LevelUp3", "GoToLevelUp", "MissionSelector" }
                .ToDictionary(name => name, name => _inputs[name] = new InputAction().Set("m_Name", name));
            StrategicMapAdminInterface MapAdmin(Transform parent, PublicStateActivator toEndRun) => actions.Aggregate(Node("MapAdmin", parent).Add<StrategicMapAdminInterface>(),
                    (admin, action) => admin.Set("_" + char.ToLower(action.Key[0]) + action.Key.Substring(1) + "Action", new InputActionValueRef().Set("_action", action.Value)))
                .Set("_controller", controller).Set("_mission", c.Missions["Desert Patrol"]).Set("_playerParty", Assets.PlayerUnits)
                .Set("_missionPreview", toPreview).Set("_endRunActivator", toEndRun)
                .Set("_missionResult", Public("ToResult", result)).Set("_outpostActivator", Public("ToOutpost", outpost, _enterOutpost))
                .Set("_levelUp", Public("ToLevelUp", levelUp, new[] { pickAbilities })).Set("_skipMissionActivator", skip)
                .Set("_triggerBoss", Public("TriggerBoss", map, _enterMap, Shared<IsRegionBossTriggeredCondition>()))
                .Set("_roomDifficulties", c.RoomProfiles).Set("_desertTown", c.DesertWay).Set("_desertRuins", c.DesertWay)
                .Set("_jungle", c.JungleWay).Set("_city", c.FinalWay)
                .Set("_dialogs", new List<Rentetor.ValleLia.PlayerRun.Narration.EvaluateDialogConditionsTransition> { Shared<Rentetor.ValleLia.PlayerRun.Narration.EvaluateDialogConditionsTransition>(), _missionWonDialogs });
            MapAdmin(m, Public("ToEndRun", endRun, _enterEndRun));
            // 27. The tester's radio window (opened with `admin RadioAdminInterface`): a dialog pressed plays.
            Node("RadioAdmin", m).Add<Rentetor.ValleLia.PlayerRun.Narration.RadioAdminInterface>().Set("_openOnEnable", false)
                .Set("_activator", Node("ToRadio", m).Add<StateActivator>().Set("_target", _radioCheck));
            defeat.Get<List<TransitionView>>("_transitions").AddRange(_enterEndRun);
            MapAdmin(mission.transform, defeat);
            return map;
        }

        /// <summary>The run's coins.</summary>
        private static void Coins(Transform parent)
        {
            Text("CoinsLabel", parent, "Coins:");
            Node("Coins", parent).Add<CoinsView>().Set("_text", Text("CoinsCount", parent));
        }

        /// <summary>The run's medals not yet given.</summary>
        private static void Medals(Transform parent)
        {
            Text("MedalsLabel", parent, "Medals:");
            Node("Medals", parent).Add<MedalsView>().Set("_text", Node("MedalsCount", parent).Add<TextMeshProUGUI>());
        }
    }
}
