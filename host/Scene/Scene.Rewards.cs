using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Ammo;
using Rentetor.ValleLia.PlayerRun.Outpost;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.UI;
using TMPro;
using UnityEngine;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 16 and 15: the rewards after a mission's result, in turn. The medal reward offers ability upgrades (the owner, the
    /// grade it has, the next one); Validate applies the one picked, or gives coins when nothing could be offered. The
    /// strategic-asset reward (job 15); the arsenal and ammo rewards are in Scene.Arsenal (job 13).
    /// </summary>
    internal partial class Scene
    {
        /// <summary>
        /// The reward screens after <paramref name="from"/> (a decision node), each reached when the mission earned its reward, in
        /// turn: the medal, the arsenal, the weapon mods, the ammo, the strategic assets; then the map.
        /// </summary>
        private void BuildRewards(StateController from, StateController map, TransitionView saveRun)
        {
            // Each decision node leads to its reward when earned, else on to the next node.
            StateController Step(StateController previous, string name, System.Action<StateController, StateController> reward)
            {
                var step = AddState<ScreenState>(name).Set("_passThrough", true);
                reward(previous, step);
                Branch(previous, step);
                return step;
            }
            var afterMedal = Step(from, "AfterMedalReward", (f, n) => BuildMedalReward(f, n, new TransitionView[0]));
            var afterArsenal = Step(afterMedal, "AfterArsenalReward", BuildArsenalReward);
            var afterMods = Step(afterArsenal, "AfterModReward", BuildModReward);
            // The ammo crate is the secondary objectives' reward: with no secondary reward earned, its step is passed.
            var afterAmmo = Step(afterMods, "AfterAmmoReward", (f, n) =>
            {
                Branch(f, n, conditions: new FsmCondition[] { Shared<NoSecondaryRewardCondition>() });
                BuildAmmoReward(f, n);
            });
            var afterAssets = Step(afterAmmo, "AfterAssetReward", (f, n) => BuildStrategicAssetReward(f, n, new TransitionView[0]));
            // The radio, when a transmission is set up for the node (the intermission after a boss; after a miniboss's mission, its own line).
            StateController afterRadio = AfterRadio;
            StateController radio = BuildRadio(afterRadio);
            Branch(afterAssets, radio, new TransitionView[] { Transition<PostProcessTransition>("SetUpMinibossRadio").Set("_postProcessors", new List<FlowPostProcessor> { Content.MinibossRadio }) },
                new FsmCondition[] { Asset<Rentetor.ValleLia.PlayerRun.Narration.FsmDialogCondition>("AfterMiniboss").Set("_condition", Content.MinibossNode) });
            Branch(afterAssets, radio, new TransitionView[] { Transition<PostProcessTransition>("SetUpRadio")
                .Set("_postProcessors", new List<FlowPostProcessor> { Shared<Rentetor.ValleLia.PlayerRun.Narration.SetUpRadioTransmissionDialogPostProcessor>() }) });
            // The run ends won (the final campaign's last boss) or lost (the alert at its highest, no reinforcement left); a way won leads to the next.
            // The mission's rewards are all given: saved, none is left for Continue.
            TransitionView[] save = { EarnedRewards(EarnedRewardsTransition.EStep.Clear), saveRun };
            Branch(afterRadio, _endRun, save.Concat(_enterEndRun), new FsmCondition[] { Shared<VictoryEndRunCondition>() });
            Branch(afterRadio, _endRun, save.Concat(_enterEndRun), new FsmCondition[] { Shared<DefeatEndRunCondition>() });
            Branch(afterRadio, _waySelection, new[] { Transition<Rentetor.ValleLia.PlayerRun.Campaign.CompleteWayTransition>("CompleteWay") }.Concat(save)
                .Concat(_enterWaySelection), new FsmCondition[] { Shared<VictoryCampaignRunCondition>() });
            Branch(afterRadio, _outpost, save.Concat(_enterOutpost), new FsmCondition[] { Shared<OpenOutpostCondition>() });
            Branch(afterRadio, map, save.Concat(_enterMap));
        }

        private StateController _afterRadio;

        /// <summary>The step after a region's boss (its radio, or the outpost): the run or the way won, the outpost, else the map.</summary>
        private StateController AfterRadio => _afterRadio ??= AddState<ScreenState>("AfterRadio").Set("_passThrough", true);

        /// <summary>The rewards a won mission earned, kept in the save until all are given; restored by Continue.</summary>
        private EarnedRewardsTransition EarnedRewards(EarnedRewardsTransition.EStep step) => Transition<EarnedRewardsTransition>("EarnedRewards" + step)
            .Set("_step", step).Set("_mainReward", Assets.MainReward).Set("_secondaryReward", Assets.SecondaryReward);

        /// <summary>A condition that holds when the mission earned a reward of <paramref name="reward"/>'s type.</summary>
        private static MissionHasRewardTypeCondition Earned(MissionReward reward) => Asset<MissionHasRewardTypeCondition>("Has" + reward.name)
            .Set("_expectedRewardTypes", new List<MissionRewardType> { reward.RewardType });

        /// <summary>The medal reward, reached from <paramref name="from"/> when the mission gave a medal; Validate leads to <paramref name="next"/>.</summary>
        private void BuildMedalReward(StateController from, StateController next, IEnumerable<TransitionView> toNext)
        {
            MissionRewardType medalType = Content.Medal.RewardType;
            var medal = AddState<MedalRewardController>("MedalReward").Set("_medalType", medalType);
            Branch(from, medal, new TransitionView[] { Transition<InitMedalRewardTransition>("InitMedalReward").Set("_medalType", medalType) },
                new FsmCondition[] { Earned(Content.Medal) });

            Transform m = medal.transform;
            Text("Title", m, "Medal reward");
            Coins(m);
            _medalsGiven = Node("MedalsGiven", m).Add<TextMeshProUGUI>();
            MedalChoices(m, "Choices");
            MedalChoiceView(Node("Picked", m).Add<MedalRewardChoiceUI>().Set("_reference", Shared<MedalRewardChoiceReference>()).transform)
                .gameObject.Add<MedalRewardChoiceNullView>().Set("_noReward", Flag(Text("NoReward", m, "Nothing picked")));
            var validate = Button("Validate", m);
            medal.Set("_validateButton", validate);
            var apply = new List<TransitionView> { Transition<ApplyMedalRewardTransition>("ApplyMedalReward") };
            apply.AddRange(toNext);
            Branch(medal, next, apply);
            Node("MedalRewardAdmin", m).Add<MedalRewardAdminInterface>().Set("_medalType", medalType);
        }

        private TextMeshProUGUI _medalsGiven;

        /// <summary>
        /// Job 16: the medals a mission earned go to the party member picked (`Party`, then Validate: its medal count is saved),
        /// before its level ups; <paramref name="next"/> when the mission earned none. Returns the decision node leading there.
        /// </summary>
        private StateController BuildMedalRecipient(StateController next, TransitionView saveRun)
        {
            var recipient = AddState<ScreenState>("MedalRecipient");
            var decide = AddState<ScreenState>("AfterResult").Set("_passThrough", true);
            Branch(decide, recipient, conditions: new FsmCondition[] { Earned(Content.Medal) });
            Branch(decide, next, new[] { saveRun });
            Transform r = recipient.transform;
            Text("Title", r, "Medals earned: pick who gets them");
            var character = Asset<CharacterReference>("MedalCharacter");
            CharacterList(r, "Party", _partyCharacters, character);
            Activator<LButtonStateActivator>(Button("Validate", r), next, new[] { Transition<ApplyMedalTransition>("ApplyMedal")
                .Set("_selectedCharacter", character).Set("_medalRewardType", Content.Medal.RewardType).Set("_text", _medalsGiven), saveRun },
                Asset<ReferenceSetCondition>("MedalCharacterPicked").Set("_reference", character));
            return decide;
        }

        /// <summary>
        /// Job 15: the strategic-asset reward, reached from <paramref name="from"/> when the mission earned it: the offers drawn for
        /// the node; Validate (once one is picked) gives it, through the list to replace one of the party's when its slots are full;
        /// Refuse gives nothing. Both lead to <paramref name="next"/>.
        /// </summary>
        private void BuildStrategicAssetReward(StateController from, StateController next, TransitionView[] toNext)
        {
            var reward = AddState<StrategicAssetRewardController>("StrategicAssetReward");
            Branch(from, reward, conditions: new FsmCondition[] { Earned(Content.StrategicAsset) });
            var offers = Asset<SpecialActionProxyList>("StrategicAssetOffers");
            var picked = Shared<SpecialActionProxyReference>();
            Shared<FillStrategicAssetEntries>().Set("_availableStrategicAssets", Content.AllStrategicAssets).Set("_candidateStrategicAssets", offers)
                .Set("_maxAssetCount", new IntValueRef(1));
            var apply = new List<TransitionView> { Transition<ApplyStrategicAssetReward>("ApplyStrategicAssetReward").Set("_candidateStrategicAssets", offers) };
            apply.AddRange(toNext);

            Transform r = reward.transform;
            Text("Title", r, "Strategic-asset reward");
            GameObject list = Node("Offers", r);
            GameObject entry = Entry();
            list.Add<SpecialActionProxySelector>().Set("_entries", offers).Set("_selected", picked)
                .Pooled("_pooler", entry.Add<SelectorItem<SpecialActionProxy>>().Set("_label", entry.transform.GetComponentInChildren<TMP_Text>(true)), list.transform);
            reward.Set("_assetType", Content.StrategicAsset.RewardType).Set("_ammoType", Content.AmmoCrate.RewardType)
                .Set("_rewardReference", Asset<MissionRewardReference>("StrategicAssetReward")).Set("_candidateStrategicAssets", offers)
                .Set("_refuseButton", Button("Refuse", r)).Set("_validateButton", Button("Validate", r));
            Branch(reward, BuildReplaceAsset("ReplaceStrategicAsset", next, apply), new TransitionView[] { Transition<FillPlayerStrategicAsset>("FillPlayerStrategicAsset") },
                new FsmCondition[] { Shared<StrategicAssetRewardNeedReplaceCondition>() });
            Branch(reward, next, apply);
            Node("StrategicAssetRewardAdmin", r).Add<StrategicAssetRewardAdminInterface>().Set("_ammoType", Content.StrategicAsset.RewardType);
        }

        /// <summary>The party's assets, with their uses left: the one picked loses a use for the new one (<paramref name="apply"/>), then <paramref name="next"/>.</summary>
        private StateController BuildReplaceAsset(string name, StateController next, IEnumerable<TransitionView> apply)
        {
            var replace = AddState<ScreenState>(name);
            Transform p = replace.transform;
            Text("Title", p, "All slots are full: pick an asset to replace");
            AssetUses(Node("Owned", p).Add<SpecialActionUiContextSelector>());
            Activator<LButtonStateActivator>(Button("Validate", p), next, apply,
                Asset<ReferenceSetCondition>("ReplacedAssetPicked").Set("_reference", Shared<SpecialActionUiContextReference>()));
            return replace;
        }

        /// <summary>The assets of <paramref name="list"/>'s entries, each with its uses left.</summary>
        private SpecialActionUiContextSelector AssetUses(SpecialActionUiContextSelector list)
        {
            GameObject entry = Entry();
            Transform e = entry.transform;
            entry.Add<StrategicAssetUsesLeftView>().Set("_uses", Count(e, "Uses", "{0} use(s) left"));
            return list.Pooled("_pooler", entry.Add<SpecialActionUiContextSelectorItem>().Set("_label", e.GetComponentInChildren<TMP_Text>(true)), list.transform);
        }

        /// <summary>The medal's upgrades offered: one entry each (owner, grade had, next grade); picking one sets the reward picked.</summary>
        private void MedalChoices(Transform parent, string name)
        {
            GameObject list = Node(name, parent);
            GameObject entry = Prefab("MedalChoice");
            entry.Add<UnityEngine.UI.Button>();
            var view = MedalChoiceView(Node("View", entry.transform).Add<MedalRewardChoiceUI>().Unwired("_reference").transform);
            var item = entry.Add<MedalRewardChoiceSelectorItem>().Set("_view", view.GetComponent<MedalRewardChoiceUI>());
            list.Add<MedalRewardChoiceSelector>().Pooled("_pooler", item, list.transform).Set("_separatorPooler", null);
        }

        /// <summary>A medal choice's view (handed its choice): its owner, the grade it has and the next one.</summary>
        private Transform MedalChoiceView(Transform view)
        {
            var owner = Node("Owner", view).Add<CharacterSheetUI>().Unwired("_reference");
            CharacterName(Node("Name", owner.transform));
            view.gameObject.Add<MedalRewardChoiceOwnerView>().Set("_view", owner);
            AbilityUI Grade(string name, string format)
            {
                var grade = Node(name, view).Add<AbilityUI>().Unwired("_reference");
                AbilityText(grade.transform, format);
                return grade;
            }
            view.gameObject.Add<MedalRewardChoiceUpgradeView>().Set("_requirement", Grade("From", "has {0}")).Set("_upgraded", Grade("To", "gets {0}"));
            view.gameObject.Add<MedalRewardChoiceAbilityView>().Set("_view", Grade("Ability", "the choice: {0}"));
            return view;
        }
    }
}
