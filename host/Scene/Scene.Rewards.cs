using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using UnityEngine;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 16: the rewards after a mission's result. The medal reward offers ability upgrades (the owner, the grade it has, the
    /// next one); Validate applies the one picked, or gives coins when nothing could be offered.
    /// </summary>
    internal partial class Scene
    {
        /// <summary>The medal reward, reached from <paramref name="from"/> when the mission gave a medal; Validate leads to <paramref name="next"/>.</summary>
        private void BuildMedalReward(StateController from, StateController next, IEnumerable<TransitionView> toNext)
        {
            MissionRewardType medalType = Content.Medal.RewardType;
            var medal = AddState<MedalRewardController>("MedalReward").Set("_medalType", medalType);
            var hasMedal = Asset<MissionHasRewardTypeCondition>("HasMedalReward").Set("_expectedRewardTypes", new List<MissionRewardType> { medalType });
            Branch(from, medal, new TransitionView[] { Transition<InitMedalRewardTransition>("InitMedalReward").Set("_medalType", medalType) }, new FsmCondition[] { hasMedal });

            Transform m = medal.transform;
            Text("Title", m, "Medal reward");
            Coins(m);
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
            return view;
        }
    }
}
