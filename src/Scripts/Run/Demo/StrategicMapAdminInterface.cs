/*
 * Builds an in-game admin window for the strategic map. It draws a label over each map node
 * showing its mission and rewards, and offers debug controls: unblock nodes, reseed or reload the
 * map, force run and region outcomes, edit coins, alert, reinforcement and medals, open the
 * mission preview or result screens, and force difficulty profiles and secondary objectives.
 * DrawTool lays out the sections in a fixed order on each GUI pass. Input actions registered in
 * Register call the same Call* methods as the buttons, and each Call* method returns early unless
 * the window is Active. While mission-selector mode is on, DrawTool and Update hand over to the
 * selector, whose MissionSelect event stores the chosen mission, advances to the preview and
 * closes the window. The MapNodes cache is rebuilt lazily from the scene and is shared by the
 * overlay, unblocking, region wins and secondary-objective sections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Rentetor.ValleLia.Alert;
using Rentetor.ValleLia.Bosses.JupiterKing;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.Reinforcement;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.FSM;
using Rentetor.Tools.IMGUI;
using Rentetor.Tools.Inputs;
using Rentetor.Tools.References;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>
    /// Most actions here do not edit screens directly; they push data into shared references or
    /// save assets and then call RequestNextState on a PublicStateActivator.
    /// </summary>
    [SafeInitializeOnLoad]
    class StrategicMapAdminInterface : BaseAdminInterface
    {
        // Inspector //
        [SerializeField] StrategicMapContext _context;
        [SerializeField] MissionSelectionController _controller;
        [SerializeField] MissionsTable _missions;
        [SerializeField] PartySaveData _party;
        [SerializeField] CharacterParty _playerParty;
        [SerializeField] CampaignsTable _campaignTable;
        [SerializeField] CampaignRunData _campaignSave;
        [SerializeField] CampaignSheetReference _campaignSelected;
        [SerializeField] Purse _purse;
        [SerializeField] AlertLevelContext _alertLevel;
        [SerializeField] ReinforcementContext _reinforcement;
        [SerializeField] LevelUpCondition _canLevelUp;
        [SerializeField] PublicStateActivator _levelUp;
        [SerializeField] MissionSheet _mission;
        [SerializeField] MissionSheetReference _selectedMission;
        [SerializeField] ObjectivesContextReference _objectiveContext;
        [SerializeField] PublicStateActivator _missionPreview;
        [SerializeField] PublicStateActivator _missionResult;
        [SerializeField] PublicStateActivator _endRunActivator;
        [SerializeField] PublicStateActivator _outpostActivator;
        [SerializeField] PublicStateActivator _skipMissionActivator;
        [SerializeField] PublicStateActivator _triggerBoss;
        /// <summary>
        /// Read by Open Mission Result to mark the secondary objectives Completed or Failed; the
        /// toggle is only drawn when the sheet has secondary objectives.
        /// </summary>
        [SerializeField] bool _isSecondaryCompleted = true;
        /// <summary>
        /// XP given to every party character each time Open Mission Result is clicked; the UI field
        /// clamps it to 0..1000.
        /// </summary>
        [SerializeField] int _gainedXpInMissionResult = 10;
        /// <summary>
        /// WinMission uses this factory to spawn a three-unit player party facing right, so the
        /// forced victory is recorded against live units.
        /// </summary>
        [Header("On Force win"), SerializeField] CharacterInstanceFactory _unitFactory;
        [SerializeField] JupiterKingController _jkController ;
        /// <summary>
        /// After a forced mission win, each transition whose GetPostProcess returns true has its
        /// dialog played, in list order.
        /// </summary>
        [SerializeField] List<EvaluateDialogConditionsTransition> _dialogs;

        // Map Rendering
        List<StrategicMapNode> MapNodes { get; set; } = new List<StrategicMapNode>(100);
        /// <summary>
        /// Pivot handed to GUIBox when placing each node label; the default (0.5, 0.5) centres the
        /// box on the node rect.
        /// </summary>
        [SerializeField] Vector2 _missionNodePivot = Vector2.one * 0.5f;

        // Mission Selector
        StrategicMapAdminInterfaceMissionSelector _missionSelectorInterface = new StrategicMapAdminInterfaceMissionSelector();

        // Difficulty Override
        [Header("Difficulty")]
        [SerializeField] RoomProfileDifficultyTable _roomDifficultyTable;
        /// <summary>
        /// Each entry becomes one toggle button; the table has a single ForceProfile field, so at
        /// most one of them is forced at a time.
        /// </summary>
        [SerializeField] List<RoomProfileDifficulty> _roomDifficulties;

        // Mission Picker Override
        [SerializeField] CampaignSheet _desertTown;
        [SerializeField] CampaignSheet _desertRuins;
        [SerializeField] CampaignSheet _jungle;
        /// <summary>
        /// These four campaigns are passed to the mission selector every time it is initialized.
        /// </summary>
        [SerializeField] CampaignSheet _city;

        // Mission Campaign Picker
        bool _campaignFold;

        // Workflow
        [SerializeField] InputActionValueRef _unblockAllAction;
        [SerializeField] InputActionValueRef _triggerBossAction;
        [SerializeField] InputActionValueRef _randomSeedAction;
        [SerializeField] InputActionValueRef _levelUp1Action;
        [SerializeField] InputActionValueRef _levelUp2Action;
        [SerializeField] InputActionValueRef _levelUp3Action;
        [SerializeField] InputActionValueRef _goToLevelUpAction;
        /// <summary>
        /// FormerlySerializedAs keeps inspector values that were saved under the old field name.
        /// </summary>
        [SerializeField, FormerlySerializedAs("_missionSelector")] InputActionValueRef _missionSelectorAction;

        /// <summary>
        /// Last search text. It is null until the first draw, when the text field shows the default
        /// id instead. A best-match lookup runs only when the text differs from this value.
        /// </summary>
        string _missionIdSearch;

        /// <summary>
        /// Cached result of _canLevelUp.IsValid(). It is refreshed when the window opens and after
        /// each medal grant, and it gates both the button and the hotkey.
        /// </summary>
        bool _canLevelUpCache;

        /// <summary>
        /// Each delegate is created once and cached, so every register and unregister call passes
        /// the same instance.
        /// </summary>
        Action<InputAction> OnPerformUnblockAllCallback => _onPerformUnblockAllCallback ?? (_onPerformUnblockAllCallback = OnPerformUnblockAll);
        Action<InputAction> OnPerformTriggerBossCallback => _onPerformTriggerBossCallback ?? (_onPerformTriggerBossCallback = OnPerformTriggerBoss);
        Action<InputAction> OnPerformRandomSeedCallback => _onPerformRandomSeedCallback ?? (_onPerformRandomSeedCallback = OnPerformRandomSeed);
        Action<InputAction> OnPerformLevelUp1Callback => _onPerformLevelUp1Callback ?? (_onPerformLevelUp1Callback = OnPerformLevelUp1);
        Action<InputAction> OnPerformLevelUp2Callback => _onPerformLevelUp2Callback ?? (_onPerformLevelUp2Callback = OnPerformLevelUp2);
        Action<InputAction> OnPerformLevelUp3Callback => _onPerformLevelUp3Callback ?? (_onPerformLevelUp3Callback = OnPerformLevelUp3);
        Action<InputAction> OnPerformGoToLevelUpCallback => _onPerformGoToLevelUpCallback ?? (_onPerformGoToLevelUpCallback = OnPerformGoToLevelUp);
        Action<InputAction> OnPerformMissionSelectorCallback => _onPerformMissionSelectorCallback ?? (_onPerformMissionSelectorCallback = OnPerformMissionSelector);

        Action<InputAction> _onPerformUnblockAllCallback;
        Action<InputAction> _onPerformTriggerBossCallback;
        Action<InputAction> _onPerformRandomSeedCallback;
        Action<InputAction> _onPerformLevelUp1Callback;
        Action<InputAction> _onPerformLevelUp2Callback;
        Action<InputAction> _onPerformLevelUp3Callback;
        Action<InputAction> _onPerformGoToLevelUpCallback;
        Action<InputAction> _onPerformMissionSelectorCallback;

        /// <summary>
        /// When true, the normal sections are replaced by the mission selector. Only the hotkey
        /// flips it, and the flip does not check Active.
        /// </summary>
        bool _missionSelectorEnabled;

        /// <summary>
        /// Runs on every Update and every DrawTool pass while selector mode is on, so the selector
        /// always receives the current tables.
        /// </summary>
        void InitializeMissionSelectorInterace()
        {
            _missionSelectorInterface.Initialize(
                _missions,
                _desertTown,
                _desertRuins,
                _jungle,
                _city
            );
        }

        /// <summary>
        /// Node labels are drawn here rather than inside DrawTool, so they do not depend on which
        /// content the window shows.
        /// </summary>
        protected override void BeforeOnGUI()
        {
            base.BeforeOnGUI();
            DrawNodes();
        }

        protected override void DrawTool(int windowID)
        {
            // In selector mode nothing below runs; the selector draws the whole window content.
            if (_missionSelectorEnabled)
            {
                InitializeMissionSelectorInterace();
                _missionSelectorInterface.DrawTool(windowID);
                return;
            }

            // The call order sets the vertical order of the sections in the window.
            Nodes();
            GUILayout.Space(10f);
            AdminEndRun();
            AdminRegion();
            GUILayout.Space(10f);
            Party();
            GUILayout.Space(10f);
            MissionCheat();
            GUILayout.Space(10f);
            MissionParameters();
        }

        protected override void OnWindowEnabled()
        {
            // Refreshes the level-up cache so Go to Level Up matches the party as it is when the
            // window opens.
            EvaluateLevelUp();
        }

        protected override void Register(bool toggle)
        {
            // A true toggle subscribes every hotkey and a false toggle unsubscribes it, using the
            // same cached delegates both times.
            base.Register(toggle);

            _unblockAllAction.SafeRegisterPerform(OnPerformUnblockAllCallback, toggle);
            _triggerBossAction.SafeRegisterPerform(OnPerformTriggerBossCallback, toggle);
            _randomSeedAction.SafeRegisterPerform(OnPerformRandomSeedCallback, toggle);
            _levelUp1Action.SafeRegisterPerform(OnPerformLevelUp1Callback, toggle);
            _levelUp2Action.SafeRegisterPerform(OnPerformLevelUp2Callback, toggle);
            _levelUp3Action.SafeRegisterPerform(OnPerformLevelUp3Callback, toggle);
            _goToLevelUpAction.SafeRegisterPerform(OnPerformGoToLevelUpCallback, toggle);
            _missionSelectorAction.SafeRegisterPerform(OnPerformMissionSelectorCallback, toggle);

            // The selector's MissionSelect event follows the same toggle as the hotkeys.
            if (toggle)
                _missionSelectorInterface.MissionSelect += OnMissionSelectCallback;
            else
                _missionSelectorInterface.MissionSelect -= OnMissionSelectCallback;
        }

        protected override void Update()
        {
            base.Update();

            // The selector only receives Update calls while its mode is on.
            if (_missionSelectorEnabled)
            {
                InitializeMissionSelectorInterace();
                _missionSelectorInterface.Update();
            }
        }

        void OnPerformUnblockAll(InputAction inputAction) => CallUnblockAll();

        void OnPerformTriggerBoss(InputAction inputAction) => CallTriggerBoss();

        void OnPerformRandomSeed(InputAction inputAction) => CallRandomSeed();

        /// <summary>
        /// The three level-up hotkeys target party slots 0, 1 and 2.
        /// </summary>
        void OnPerformLevelUp1(InputAction inputAction) => CallLevelUp(0);

        void OnPerformLevelUp2(InputAction inputAction) => CallLevelUp(1);

        void OnPerformLevelUp3(InputAction inputAction) => CallLevelUp(2);

        void OnPerformGoToLevelUp(InputAction inputAction) => CallGoToLevelUp();

        void OnPerformMissionSelector(InputAction inputAction) => _missionSelectorEnabled = !_missionSelectorEnabled;

        /// <summary>
        /// Stores the chosen sheet as the selected mission, requests the preview state, then closes
        /// this window by clearing Active.
        /// </summary>
        void OnMissionSelectCallback(MissionSheet missionSheet)
        {
            _selectedMission.SetObject(missionSheet);
            _missionPreview.RequestNextState();
            Active = false;
        }

        /// <summary>
        /// The scene is scanned only when the cache is empty or a cached node has been destroyed.
        /// Otherwise the existing list is kept as is.
        /// </summary>
        void InitNodes()
        {
            bool needsReload = MapNodes.IsNullOrEmpty();
            if (!needsReload)
            {
                foreach (StrategicMapNode node in MapNodes)
                {
                    if (node.IsNull())
                    {
                        needsReload = true;
                        break;
                    }
                }
            }

            if (!needsReload)
                return;

            // The true argument includes inactive nodes; Synchronize then makes MapNodes match the
            // found array.
            StrategicMapNode[] arr = FindObjectsOfType<StrategicMapNode>(true);
            MapNodes.Synchronize(arr);
        }

        void DrawNodes()
        {
            InitNodes();

            // One struct is reused for every node. GetMission fills it by ref, and nodes without a
            // mission are skipped.
            SPickedMission pickedMission = new SPickedMission();
            foreach (StrategicMapNode node in MapNodes)
            {
                node.GetMission(ref pickedMission);
                if (pickedMission.IsEmpty)
                    continue;

                // The pooled builder is returned when the using block ends, so a new one is taken
                // for each node.
                using(PoolableStringBuilder.Pool(out StringBuilder sb))
                {
                    // The label is the mission id, then each non-null reward on its own line. For
                    // example, a node with only a main reward shows two lines.
                    sb.Append(pickedMission.mission.UniqueId);
                    AppendReward(sb, pickedMission.mainReward);
                    AppendReward(sb, pickedMission.secondaryReward);
                    node.Rect.GUIBox(new GUIContent(sb.ToString()), _missionNodePivot);
                }

                // A null reward leaves the builder unchanged, so no empty line is added.
                StringBuilder AppendReward(StringBuilder sb, MissionReward reward)
                {
                    if (reward.IsNull())
                        return sb;

                    return sb.AppendLine().Append(reward.ToString());
                }
            }
        }

        void Nodes()
        {
            GUILayout.Label("Nodes", RentetorGUIStyles.BoldTitleCentered);
            using (new GUILayout.HorizontalScope())
            {
                if (GUILayout.Button("Unblock all"))
                    CallUnblockAll();

                // The Trigger Boss button is only drawn while the boss activator can activate.
                if (_triggerBoss.CanActivate)
                if (GUILayout.Button("Trigger Boss"))
                    CallTriggerBoss();
            }
            NodesSeed();
        }

        /// <summary>
        /// Sets every cached node to Free. It works on MapNodes as last loaded by DrawNodes and
        /// does not rescan the scene.
        /// </summary>
        void CallUnblockAll()
        {
            if (!Active)
                return;

            foreach (StrategicMapNode node in MapNodes)
            {
                node.SetState(EStrategicNodeState.Free, true);
            }
        }

        void CallTriggerBoss()
        {
            if (!Active)
                return;

            _triggerBoss.RequestNextState();
        }

        void NodesSeed()
        {
            using (new GUILayout.HorizontalScope())
            {
                if (GUILayout.Button("Random Seed", GUILayout.ExpandWidth(false)))
                    CallRandomSeed();

                // The field shows the current seed. Entering a different integer resets the nodes,
                // applies the new seed and rebuilds them. Text that does not parse, or that equals
                // the current seed, changes nothing, so each keystroke that yields a new number
                // triggers one rebuild.
                int seed = _context.GetRandomSeed();
                if (int.TryParse(GUILayout.TextField(seed.ToString()), out int overrideSeed) && overrideSeed != seed)
                {
                    _context.ResetNodes();
                    _context.OverrideRandomSeed(overrideSeed);
                    _controller.SetUpNodes();
                }

                // Reload resets the nodes and rebuilds them with the current seed. Restore only
                // calls SetUpNodes, without the reset step.
                if (GUILayout.Button("Reload", GUILayout.ExpandWidth(false)))
                {
                    _context.ResetNodes();
                    _controller.SetUpNodes();
                }

                if (GUILayout.Button(new GUIContent("Restore", "Restore map from save"), GUILayout.ExpandWidth(false)))
                {
                    _controller.SetUpNodes();
                }
            }
        }

        void CallRandomSeed()
        {
            if (!Active)
                return;

            // The int overload of Range excludes its upper bound, so int.MaxValue itself is never
            // picked. The reset, override and SetUpNodes steps then run in the same order as in
            // the seed field.
            int seed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            _context.ResetNodes();
            _context.OverrideRandomSeed(seed);
            _controller.SetUpNodes();
        }

        void AdminEndRun()
        {
            GUILayout.Label("Macro Flow", RentetorGUIStyles.BoldTitleCentered);
            using (new GUILayout.HorizontalScope())
            {
                if (GUILayout.Button("Win Run"))
                    ForceVictory();
                if (GUILayout.Button("Lose Run"))
                    ForceDefeat();
                if (GUILayout.Button("Outpost"))
                    _outpostActivator.RequestNextState();
            }
            // The toggle writes straight to the boss controller on every GUI pass.
            _jkController.ForceTrueEnding = GUILayout.Toggle(_jkController.ForceTrueEnding, "Force True Ending");
        }

        void AdminRegion()
        {
            GUILayout.Label("Region Flow", RentetorGUIStyles.BoldTitleCentered);
            using (new GUILayout.HorizontalScope())
            {
                // Builds a sequence that wins the boss mission of the first Free node and then
                // requests the outpost state.
                if (GUILayout.Button("Win Region"))
                    Run(DefeatBoss().Append(_outpostActivator.RequestNextState));
                // Same as Win Region, but the first unlocked narrative mission is won before the
                // boss.
                if (GUILayout.Button("Win Region and Narrative"))
                    Run(WinNarrative().Append(DefeatBoss()).Append(_outpostActivator.RequestNextState));
            }
        }

        /// <summary>
        /// Takes the first node in MapNodes order that is Free, gets the boss mission from its
        /// parent MapRegion, and gives the node a picked mission with the boss's default main and
        /// secondary rewards. It then wins that mission and stops after one node. If no node is
        /// Free, the sequence yields nothing.
        /// </summary>
        IEnumerator DefeatBoss()
        {
            foreach (StrategicMapNode node in MapNodes)
            {
                if (node.HasState(EStrategicNodeState.Free))
                {
                    MissionSheet bossSheet = node.GetComponentInParent<MapRegion>().BossMission();
                    node.SetBossPickedMission(new SPickedMission()
                    {
                        mission = bossSheet,
                        mainReward = bossSheet.GetDefaultReward(),
                        secondaryReward = bossSheet.GetDefaultReward(EMissionRewardCategory.Secondary),
                    });
                    yield return WinMission(bossSheet, node);
                    break;
                }
            }
        }

        IEnumerator WinNarrative()
        {
            foreach (StrategicMapNode node in MapNodes)
            {
                // Picks the first narrative node that is not Locked and has a mission; nodes
                // without a mission are passed over.
                if (node.IsNarrative && node.HasState(EStrategicNodeState.Locked) == false)
                {
                    MissionSheet sheet = node.GetMission();
                    if (sheet.IsNotNull())
                    {
                        yield return WinMission(sheet, node);
                        break;
                    }
                }
            }
        }

        IEnumerator WinMission(MissionSheet sheet, StrategicMapNode node)
        {
            // Clears the party instances, runs the first InitPlayerParty whose IsRewind is false,
            // and spawns three units, so the victory below is recorded against a live party.
            _playerParty.ClearInstances();
            InitPlayerParty initParty = FindObjectsOfType<InitPlayerParty>(true).Where(i => !i.IsRewind).First();
            yield return initParty.Run();
            yield return _unitFactory.SpawnPlayerParty(3, EDirection.Right);

            _selectedMission.SafeSetObject(sheet);
            // Moving to the node happens before the victory call, which reads
            // _context.LatestNodeRegionIndex.
            _context.ForceGoTo(node);
            string missionId = sheet.UniqueId;
            bool isBossMission = sheet.IsBossMission;
            _campaignSave.OnMissionVictoryEnd(_playerParty, missionId, isBossMission, _context.LatestNodeRegionIndex, 0, 0);

            foreach (EvaluateDialogConditionsTransition post in _dialogs)
            {
                if (post.GetPostProcess(out IEnumerator dialog))
                {
                    yield return dialog;
                }
            }
            // Party instances are cleared again once the dialogs have finished.
            _playerParty.ClearInstances();
        }

        /// <summary>
        /// Marks the run as won in the save, then requests the end-run state; ForceDefeat does the
        /// same with a defeat.
        /// </summary>
        void ForceVictory()
        {
            _campaignSave.DebugForceVictory();
            _endRunActivator.RequestNextState();
        }

        void ForceDefeat()
        {
            _campaignSave.DebugForceDefeat();
            _endRunActivator.RequestNextState();
        }

        void Party()
        {
            GUILayout.Label("Player Data", RentetorGUIStyles.BoldTitleCentered);

            FillPurse();
            Alert();
            Reinforcement();
            LevelUp();
        }

        void FillPurse()
        {
            // Each click adds 1000 coins.
            if (GUILayout.Button("+1000 Coins"))
                _purse.AddCoins(1000);
        }

        /// <summary>
        /// The + and - buttons change the alert level by one; Up and Down call DebugForceLevel with
        /// true and false.
        /// </summary>
        void Alert()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Alert : " + _alertLevel.Level);
            if (GUILayout.Button("+"))
                _alertLevel.Add(1);
            if (GUILayout.Button("-"))
                _alertLevel.Remove(1);
            if (GUILayout.Button("Up"))
                _alertLevel.DebugForceLevel(true);
            if (GUILayout.Button("Down"))
                _alertLevel.DebugForceLevel( false);
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// The field is clamped to 0..MaxPoints and only the difference is applied. For example, 3
        /// to 5 calls Add(2), 5 to 2 calls Remove(3), and no change does nothing.
        /// </summary>
        void Reinforcement()
        {
            int lastValue = _reinforcement.Points;
            int value = IMGUIUtility.LayoutIntField("Reinforcement", lastValue, 0, _reinforcement.MaxPoints);

            int delta = value - lastValue;

            if (delta > 0)
            {
                _reinforcement.Add(delta);
            }
            else if (delta < 0)
            {
                _reinforcement.Remove(-delta);
            }
        }

        void LevelUp()
        {
            using (new GUILayout.HorizontalScope())
            {
                GUILayout.Label("Level Up");
                // One button per party character, labelled as name (level + medals); clicking it
                // grants that character one medal.
                for (int i = 0, count = _party.Count; i < count; i++)
                {
                    CharacterSheet character = _party.GetCharacter(i);
                    int medals = _party.Medals(i);
                    int level = _party.GetLevel(i);
                    if (GUILayout.Button($"{character.DisplayName} ({_party.GetLevel(i)} + {_party.Medals(i)})"))
                        CallLevelUp(i);
                }
            }
            // The button only appears while the cached level-up check is valid.
            if (_canLevelUpCache && GUILayout.Button("Go to Level Up"))
                CallGoToLevelUp();
        }

        /// <summary>
        /// Grants one medal to the character in that party slot, then refreshes the level-up cache.
        /// </summary>
        void CallLevelUp(int characterIndex)
        {
            if (!Active)
                return;

            CharacterSheet characterSheet = _party.GetCharacter(characterIndex);
            _party.AddMedal(characterSheet, 1);
            EvaluateLevelUp();
        }

        /// <summary>
        /// Requires both Active and a valid cached check before requesting the level-up state.
        /// </summary>
        void CallGoToLevelUp()
        {
            if (!Active)
                return;

            if (!_canLevelUpCache)
                return;

            _levelUp.RequestNextState();
        }

        void EvaluateLevelUp()
        {
            _canLevelUpCache = _canLevelUp.IsValid();
        }

        void MissionCheat()
        {
            if (_missions.IsNotNull() && _mission.IsNull())
                return;

            string campaignName = string.Empty;
            GUILayout.Label("Mission Cheat", RentetorGUIStyles.BoldTitleCentered);
            using (new GUILayout.HorizontalScope())
            {
                if (IMGUIUtility.Toggle("AutoSkip", _skipMissionActivator.AutoActivation, out bool toggled, GUILayout.ExpandWidth(false)))
                    _skipMissionActivator.AutoActivation = toggled;
                if (_skipMissionActivator.CanActivate && GUILayout.Button("Skip Mission") | toggled)
                    _skipMissionActivator.RequestNextState();
            }

            // campaignName is passed as the text the search field shows before anything has been
            // typed.
            if (!TryFindSheet(campaignName, out MissionSheet sheet))
                return;

            MissionControls(sheet);
        }

        /// <summary>
        /// Starts from _mission. When a table is set and the typed text has changed, a best match
        /// replaces both the result and _mission, so the match persists across passes. A red label
        /// is drawn when there is no sheet and a green one when there is.
        /// </summary>
        bool TryFindSheet(string defaultMissionId, out MissionSheet sheet)
        {
            sheet = _mission;
            using (new GUILayout.HorizontalScope())
            {
                if (_missions.IsNotNull())
                {
                    string value = GUILayout.TextField(_missionIdSearch ?? defaultMissionId);
                    if (_missionIdSearch != value && _missions.TryGetBestMatch(value, out MissionSheet item))
                        sheet = _mission = item;
                    _missionIdSearch = value;
                }
            }

            if (sheet.IsNull())
            {
                using (new GUIColorScope(Color.red))
                    GUILayout.Label("No mission Name Match " + _missionIdSearch);
                return false;
            }

            using (new GUIColorScope(Color.green))
                GUILayout.Label("Match : " + sheet.UniqueId);

            return true;
        }

        void MissionControls(MissionSheet sheet)
        {
            using (new GUILayout.HorizontalScope())
            {
                // The preview reads the selected mission, so the sheet is stored before the state
                // request.
                if (_missionPreview.CanActivate && GUILayout.Button("Open Preview"))
                {
                    _selectedMission.SetObject(sheet);
                    _missionPreview.RequestNextState();
                }
                // Adds the XP amount to each party character, stores the sheet, and resets the
                // objective context with the main objective Completed and the secondary objectives
                // set by the toggle; only then is the result state requested. For example, with 10
                // XP and three characters, each character gains 10.
                if (_missionResult.CanActivate && _objectiveContext.IsNotNull() && GUILayout.Button("Open Mission Result"))
                {
                    for (int i = 0; i < _party.Count; i++)
                    {
                        CharacterSheet character = _party.GetCharacter(i);
                        _party.AddXp(character, _gainedXpInMissionResult);
                    }
                    _selectedMission.SetObject(sheet);
                    _objectiveContext.AdminResetObjectiveContext(sheet, EObjectiveStatus.Completed, _isSecondaryCompleted ? EObjectiveStatus.Completed : EObjectiveStatus.Failed);
                    _missionResult.RequestNextState();
                }
            }
            _gainedXpInMissionResult = IMGUIUtility.LayoutIntField(new GUIContent("Mission Xp"), _gainedXpInMissionResult, 0, 1000);
            if (!sheet.SecondaryObjectives.IsNullOrEmpty())
                _isSecondaryCompleted = GUILayout.Toggle(_isSecondaryCompleted, "Is secondary objective Completed");
        }

        void MissionParameters()
        {
            RoomProfiles();
            SecondaryObjectives();
        }

        void RoomProfiles()
        {
            GUILayout.Label("Mission Difficulty", RentetorGUIStyles.BoldTitleCentered);
            using (new GUILayout.HorizontalScope())
            {
                foreach(RoomProfileDifficulty profile in _roomDifficulties)
                {
                    // The label is the asset name up to its first dot, e.g. "Hard.Rooms" shows as
                    // "Hard".
                    string profileName = profile.name.Split('.')[0];
                    // Clicking the active profile clears the forced profile to null; clicking
                    // another profile replaces it.
                    bool hasActiveProfile = _roomDifficultyTable.ForceProfile == profile;
                    bool hasSelectedProfile = GUILayout.Toggle(hasActiveProfile, profileName, RentetorGUIStyles.ButtonToggle);
                    if (hasActiveProfile != hasSelectedProfile)
                    {
                        _roomDifficultyTable.ForceProfile = hasSelectedProfile ? profile : null;
                    }
                }
            }
        }

        /// <summary>
        /// Lists only Free nodes whose mission has at least two secondary objectives.
        /// </summary>
        void SecondaryObjectives()
        {
            GUILayout.Label("Force Secondary Objectives", RentetorGUIStyles.BoldTitleCentered);
            foreach(StrategicMapNode node in MapNodes)
            {
                MissionSheet mission = node.GetMission();
                if (mission.IsNull() || mission.SecondaryObjectives.Count < 2 || node.HasState(EStrategicNodeState.Free) == false)
                    continue;

                SecondaryObjective(mission);
            }
        }

        void SecondaryObjective(MissionSheet sheet)
        {
            GUILayout.Label(sheet.DisplayName);
            // The current forced objective is looked up, or left at its default when absent. A
            // non-null grid choice is stored in the static dictionary, and a null choice removes
            // the entry for that sheet.
            MissionPickedSecondaryObjectiveView.ForcedObjectives.TryGetValue(sheet, out MissionObjective current);
            if (ImguiGridLayout.SelectGrid(WindowRect.width, sheet.SecondaryObjectives, current, o => o.ObjectiveType.ToString(), out MissionObjective result))
            {
                if (result.IsNotNull())
                    MissionPickedSecondaryObjectiveView.ForcedObjectives[sheet] = result;
                else
                    MissionPickedSecondaryObjectiveView.ForcedObjectives.SafeRemove(sheet);
            }
        }
    }
}
