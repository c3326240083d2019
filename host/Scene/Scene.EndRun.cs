using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Inputs;
using Rentetor.Tools.Stats;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.EndRun;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Credits;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 22 and 23: the end of a run, won or lost, through the full run's path (InitEndFullRunTransition: the win or loss,
    /// the end-run context, the mission, region and coin credits and the boss tokens into the meta progression; the campaign path's
    /// InitEndRunTransition and ApplyRewardsEndRunTransition would count them again). The screen shows the regions completed
    /// and each member's medals, tokens and bosses survived, Margaret's word on a run won; after a victory come the epilogues (each line held until
    /// `input Validate`) and the credits; Continue resets the run and leads to the next run's team selection.
    /// </summary>
    internal partial class Scene
    {
        /// <summary>The transitions into the end of the run: its rewards paid, its dialog conditions and, won, its difficulty completed.</summary>
        private TransitionView[] _enterEndRun;
        private StateController _endRun;

        /// <summary>The input actions the host's `input NAME` performs.</summary>
        private readonly Dictionary<string, InputAction> _inputs = new Dictionary<string, InputAction>();

        private StateController BuildEndRun()
        {
            GameContent c = Content;
            var endRun = _endRun = AddState<ScreenState>("EndRun");
            var credits = AddState<CreditsController>("Credits");
            var next = AddState<ScreenState>("AfterEndRun").Set("_passThrough", true);
            Transform e = endRun.transform;
            Text("Title", e, "End of the run");
            var team = Asset<CharacterList>("EndRunTeam");
            var regions = Asset<RegionSheetList>("EndRunRegions");
            Node("Regions", e).Add<EndRunCompletedRegionCount>().Set("_count", Count(e, "RegionCount", "Regions completed: {0}"));
            var init = Transition<InitEndFullRunTransition>("InitEndFullRun").Set("_playerTeam", team).Set("_regions", regions)
                .Set("_campaigns", Asset<CampaignSheetList>("EndRunCampaigns"))
                .Set("_isVictoryTarget", Flag(Text("Victory", e, "Victory: the run is won!"))).Set("_isTrueEndingTarget", Flag(Text("TrueEnding", e, "The true ending")))
                .Set("_missionCompletedCount", Count(e, "Missions", "Missions won: {0}")).Set("_missionCreditsReward", Count(e, "MissionCredits", "  +{0} credits"))
                .Set("_regionCreditsReward", Count(e, "RegionCredits", "Regions: +{0} credits"))
                .Set("_coinCount", Count(e, "Coins", "Coins left: {0}")).Set("_coinCreditsReward", Count(e, "CoinCredits", "  +{0} credits"));
            _enterEndRun = new TransitionView[] { init, Transition<PostProcessTransition>("EndRunPostProcess")
                .Set("_postProcessors", new List<FlowPostProcessor> { Shared<EvaluateDialogConditionsTransition>(), Shared<SaveDifficultyStatsPostProcessor>() }) };

            // Margaret's word when the run is won (its full run's end, EndFullRunDialogCondition), shown as the screen opens.
            Node("RunWonLine", e).Add<DialogConditionActivateGameobject>().Set("_condition", Asset<EndFullRunDialogCondition>("EndFullRunWon"))
                .Set("_gameObject", Text("RunWon", e, "Margaret: The rebels are beaten. Come home, all of you.").gameObject);

            // Each member: its medals, its tokens (bosses and medals), the region bosses it was alive to see fall.
            GameObject list = Node("Team", e), entry = Entry();
            Transform t = entry.transform;
            var sheet = entry.Add<CharacterSheetUI>();
            entry.Add<EndRunCharacterMedalsView>().Set("_medals", Count(t, "Medals", "medals: {0}"));
            entry.Add<EndFullRunCharacterTokenView>().Set("_regionSheet", regions).Set("_bossTokens", Count(t, "BossTokens", "boss tokens: {0}"))
                .Set("_medalTokens", Count(t, "MedalTokens", "medal tokens: {0}")).Set("_totalTokens", Count(t, "Tokens", "tokens: {0}"));
            for (int i = 0, count = c.AllCampaigns.GetValue.Sum(way => way.RegionCount); i < count; i++) // every region a run can complete
                Node("Region" + i, t).Add<EndRunRegionCharacterSurviveView>().Set("_regionIndex", Node("RegionIndex" + i, t).Add<IntTargetGetter>().Set("_valueRef", i))
                    .Set("_hasSurvive", Flag(Text("Survived" + i, t, $"alive when region {i + 1}'s boss fell")));
            list.Add<CharacterSelector>().Set("_entries", team)
                .Pooled("_pooler", entry.Add<CharacterSelectorItem>().Set("_ui", sheet).Set("_label", t.GetComponentInChildren<TMP_Text>(true)), list.transform);

            // The epilogues (shown as the end screen is left) and the credits, scrolled.
            CanvasFade fade = Panel("Epilogues", next.transform), illustration = Panel("Illustration", fade.transform), text = Panel("EpilogueText", fade.transform);
            var validate = new InputAction().Set("m_Name", "Validate");
            _inputs["Validate"] = validate;
            var epilogues = Transition<PlayEpiloguesTransition>("PlayEpilogues").Set("_forceEpilogues", Asset<CharacterList>("ForcedEpilogues"))
                .Set("_fade", fade).Set("_illustrationFade", illustration).Set("_illustration", Node("Art", illustration.transform).Add<UnityEngine.UI.Image>())
                .Set("_textFade", text).Set("_text", LocalizedText(Node("Line", text.transform))).Set("_kruMusic", Asset<AudioEvent>("Kru music"))
                .Set("_validate", new InputActionValueRef().Set("_action", validate));
            Transform r = credits.transform;
            Text("Title", r, "Credits");
            var root = Node("Entries", r).Add<RectTransform>();
            root.gameObject.Add<CreditsCulling>().Set("_group", root.gameObject.Add<CanvasGroup>()); // hidden while off the screen
            var view = root.gameObject.Add<CreditsView>().Set("_credits", c.Credits).Set("_root", root).Set("_layouts", new List<Behaviour>());
            // The epilogues played: the dialog conditions they meet (an epilogue's, kept in the profile's narration on Continue).
            var creditsIn = new TransitionView[] { epilogues, Transition<PostProcessTransition>("EpiloguesDialogConditions")
                .Set("_postProcessors", new List<FlowPostProcessor> { Shared<EvaluateDialogConditionsTransition>() }),
                Transition<SetUpCreditsTransition>("SetUpCredits").Set("_rect", root).Set("_view", view)
                .Set("_setUpOnPlay", new BoolValueRef(true)).Set("_useScrollRect", new BoolValueRef(false)),
                Transition<CreditsTransition>("ScrollCredits").Set("_rect", root).Set("_speed", new FloatValueRef(100f)).Set("_useScrollRect", new BoolValueRef(false)) };
            // The run's end is reported to the platform as it is saved, when the next run starts (a quit before: Continue reports it once).
            var toNextRun = new TransitionView[] { Transition<PostProcessTransition>("ProgressRunEnd").Set("_postProcessors", new List<FlowPostProcessor>
                { Shared<ProgressRunEndFlowPostProcessor>() }), Transition<ResetSaveEndRunTransition>("ResetSaveEndRun"), _fillDifficulties }.Concat(_enterTeamSelection).ToArray();
            Activator<LButtonStateActivator>(Button("Continue", e), next);
            Branch(next, credits, creditsIn, new FsmCondition[] { Shared<VictoryEndRunCondition>() });
            Branch(next, _teamSelection, toNextRun);
            Activator<LButtonStateActivator>(Button("Continue", r), _teamSelection, toNextRun);

            // The tester's end-run menu: the context's values, then the victory (epilogues, credits) or the defeat.
            StateActivator To(string name, StateController target, IEnumerable<TransitionView> transitions) => Node(name, e).Add<StateActivator>()
                .Set("_target", target).Set("_transitions", transitions.ToList());
            Node("EndRunAdmin", e).Add<EndRunAdminInterface>().Set("_regions", regions).Set("_team", team).Set("_statistics", new List<Statistic> { c.RunWon })
                .Set("_victory", To("AdminVictory", credits, creditsIn)).Set("_defeat", To("AdminDefeat", _teamSelection, toNextRun))
                .Set("_loadSave", Node("AdminLoadSave", e).Add<PublicStateActivator>().Set("_target", endRun))
                .Set("_isVictory", Asset<BoolValue>("EndRunVictory")).Set("_isTrueEnding", Asset<BoolValue>("EndRunTrueEnding"));
            return endRun;
        }

        /// <summary>`input NAME`: the control bound to the input action NAME is actuated.</summary>
        public string Input(string name)
        {
            if (!_inputs.TryGetValue(name, out InputAction action)) return $"no input {name}";
            action.Trigger();
            return null;
        }
    }
}
