using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Inputs;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.PlayerRun.Narration;
using UnityEngine;
using UnityEngine.InputSystem;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 24 and 25: a node's mission line on its preview; the radio after a boss's rewards (the intermission set up for the
    /// node, a line at each `input Pass`, Skip to close it, its reads counted); the story's step on the map.
    /// </summary>
    internal partial class Scene
    {
        private StateController _radioCheck;

        /// <summary>The preview's mission line: a node picked plays one of its mission's lines (none for a mission with none).</summary>
        private TransitionView MissionLine(Transform parent)
        {
            CanvasFade panel = Panel("MissionLine", parent);
            var controller = panel.gameObject.Add<DialogLineCharacterController>().Set("_text", Text("Line", panel.transform)).Set("_fade", panel);
            return Transition<MissionDialogTransition>("MissionDialog").Set("_controller", controller)
                .Set("_tagTables", new List<MissionNarrationTagsTable> { Shared<MissionNarrationTagsTable>() });
        }

        /// <summary>The radio, reached after a boss's rewards when a transmission is set up for the node; it leads to <paramref name="next"/>.</summary>
        private StateController BuildRadio(StateController next)
        {
            var check = _radioCheck = AddState<ScreenState>("RadioCheck").Set("_passThrough", true);
            var radio = AddState<TransmissionController>("Radio");
            var context = Shared<TransmissionDialogContext>();
            Transform r = radio.transform;
            Text("Title", r, "Radio");
            TransmissionDialogCharacterController Speaker(string name, string shown)
            {
                Transform s = Node(name, r).transform;
                return s.gameObject.Add<TransmissionDialogCharacterController>().Set("_nameText", Text(name + "Name", s, shown)).Set("_dialogText", Text(name + "Line", s));
            }
            TransmissionDialogCharacterController leader = Speaker("Leader", null), margaret = Speaker("Margaret", "Margaret");
            var pass = new InputAction().Set("m_Name", "Pass");
            _inputs["Pass"] = pass;
            radio.Set("_narrationPass", new InputActionValueRef().Set("_action", pass));
            var line = Transition<TransmissionDialogTransition>("TransmissionLine").Set("_dialogCharacterTable", Assets.Characters)
                .Set("_teamLeaderController", leader).Set("_margaretController", margaret);
            // The radio waves: three bars, still until a transmission opens; moving while its lines show, still again once it closes.
            GameObject waves = Node("Waves", r);
            waves.SetActive(false);
            var root = Node("WaveBars", waves.transform).Add<RectTransform>();
            for (int i = 0; i < 3; i++) Node("Wave" + i, root.transform).Add<RectTransform>().sizeDelta = new Vector2(1, 5);
            var animation = waves.Add<RadioWavesAnimation>().Set("_root", root).Set("_playAnimOnAwake", false).Set("_amplitude", new Vector2Int(1, 10));
            waves.Add<RadioWavesView>().Set("_root", root).Set("_text", Text("WavesText", waves.transform));
            waves.SetActive(true);
            TransitionView Waves(bool enable) => Transition<RadioWavesTransition>(enable ? "RadioWavesOn" : "RadioWavesOff").Set("_enable", enable).Set("_radioWaves", animation);
            var clear = new TransitionView[] { Transition<ClearDialogTransition>("ClearLeader").Set("_controller", leader),
                Transition<ClearDialogTransition>("ClearMargaret").Set("_controller", margaret), Waves(false) };

            Branch(check, radio, new TransitionView[] { Transition<OpenTransmissionTransition>("OpenTransmission").Set("_dialogCharacterTable", Assets.Characters)
                .Set("_teamLeaderController", leader).Set("_margaretController", margaret), Waves(true), line }, new FsmCondition[] { Shared<HasDialogCondition>().Set("_dialog", context) });
            Branch(check, next);
            var read = new List<TransitionView> { Transition<MarkDialogAsReadTransition>("MarkTransmissionRead").Set("_context", context),
                Transition<TryIncrementIntermissionViewTransition>("TryIncrementIntermissionView")
                    .Set("_intermisionConditions", new List<IntermissionDialogCondition> { Content.Intermissions.Get<List<ConditionalDialog>>("_dialogs")[0]
                        .Get<List<DialogCondition>>("_conditions")[0] as IntermissionDialogCondition }) };
            read.AddRange(clear);
            Branch(radio, next, read, new FsmCondition[] { Shared<DialogFinishedCondition>().Set("_dialog", context) });
            var nextLine = AddState<ScreenState>("RadioNextLine").Set("_passThrough", true);
            Branch(radio, nextLine, new TransitionView[] { Waves(true), line });
            Branch(nextLine, radio);
            var skip = new List<TransitionView> { Transition<SkipTransmissionTransition>("SkipTransmission").Set("_context", context) };
            skip.AddRange(clear);
            Activator<LButtonStateActivator>(Button("Skip", r), next, skip);
            return check;
        }

        /// <summary>A line shown as its screen opens while <paramref name="condition"/> holds, hidden otherwise.</summary>
        private static void ConditionLine(Transform parent, string name, string line, DialogCondition condition)
        {
            GameObject node = Node(name, parent);
            node.Add<DialogConditionActivateGameobject>().Set("_condition", condition).Set("_gameObject", Text(name + "Line", node.transform, line).gameObject);
        }

        /// <summary>The story's step on the map ("Story step N of M"), set as the map opens from the regions completed in the sequence's order.</summary>
        private TransitionView StoryStep(Transform map)
        {
            var sequence = Shared<SequenceReference>();
            GameObject view = Node("Story", map);
            view.Add<SequenceUi>().Set("_reference", sequence);
            view.Add<SequenceCurrentStepText>().Set("_localizedText", new LocalizedStringHandler("Sequences", "Story step {current} of {count}"))
                .Set("_currentDescription", Asset<LocalizeVariableDescription>("current")).Set("_countDescription", Asset<LocalizeVariableDescription>("count"))
                .Set("_text", view.Add<StringTarget>().Set("_text", Text("StoryStep", map)));
            // Its bar (the steps done out of the sequence's), and the step's description from the sequence's table for that step.
            view.Add<SequenceCurrentStepBar>().Set("_ratioBar", Node("StoryBar", map).Add<RectTransform>()).Set("_isFull", Flag(Text("StoryDone", map, "(every step done)")));
            view.Add<SequenceCurrentStepDescription>().Set("_text", LocalizedText(Node("StoryDescription", map)))
                .Set("_tables", new List<SequenceTextTable> { Shared<SequenceTextTable>() });
            // The sequence's own text (its title), or the mark of none.
            view.Add<SequenceText>().Set("_table", Content.SequenceTitles).Set("_text", LocalizedText(Node("StoryTitle", map)));
            view.Add<SequenceIsNull>().Set("_isNull", Flag(Text("NoStory", map, "(no story sequence)")));
            return Transition<PostProcessTransition>("StoryProgress").Set("_postProcessors", new List<FlowPostProcessor> { Shared<SetUpSequenceContextFlowPostProcessor>(),
                Shared<GetNextNarrationRegionFromSequence>().Set("_sequenceReference", sequence).Set("_nextRegion", Asset<RegionSheetReference>("NextStoryRegion"))
                .Set("_nextCampaign", Asset<CampaignSheetReference>("NextStoryCampaign")) });
        }

        /// <summary>HQ's word on the map's radio as it opens: one line, set on the scene's transition (`Margaret` and her line).</summary>
        private TransitionView MapRadioLine(Transform map)
        {
            Transform radio = Node("MapRadio", map).transform;
            var controller = radio.gameObject.Add<TransmissionDialogCharacterController>().Set("_nameText", Text("MapRadioName", radio, "Margaret"))
                .Set("_dialogText", Text("MapRadioLine", radio)).Set("_charSpeed", new Values.FloatValueRef(50f));
            return Transition<PlayDialogEntryTransition>("MapRadioLine").Set("_controller", controller).Set("_entry",
                new DialogEntry { interlocutorId = "Margaret", localized = new LocalizedStringHandler("Dialogs", "HQ here. Pick your next target.") });
        }
    }
}
