using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.UI;
using TMPro;
using UnityEngine;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 12: the level-up screen. The first party member that can level up is shown with its tree, and the abilities it is
    /// offered; Validate (once one is picked) levels it up and goes on to the next one, or on.
    /// </summary>
    internal partial class Scene
    {
        private CharacterReference _characterToLevelUp;

        private RandomThreadAsset RewardRandom => Assets.Save.Get<List<RandomThreadAsset>>("_randoms")[1];

        /// <summary>
        /// A level-up screen whose Validate leads to <paramref name="next"/>, a decision node that comes back to it while someone
        /// can still level up (<paramref name="pick"/> fills the choices on the way in).
        /// </summary>
        private StateController BuildLevelUp(string name, StateController next, out TransitionView pick)
        {
            var levelUp = AddState<LevelUpController>(name);
            _characterToLevelUp ??= Asset<CharacterReference>("CharacterToLevelUp");
            Shared<FillLevelUpEntries>().Set("_characterToLevelUp", _characterToLevelUp).Set("_usePools", Content.LevelUpUsePools).Set("_dummy", Content.NoAbility);
            pick = Transition<LevelUpPickAbilitiesTransition>(name + "PickAbilities").Set("_random", RewardRandom);
            Branch(next, levelUp, new[] { pick }, new FsmCondition[] { Shared<LevelUpCondition>() });

            // The character: its name, level, medals and tree.
            Transform l = levelUp.transform;
            Text("Title", l, "Level up");
            Transform c = Node("Character", l).Add<CharacterSheetUI>().Set("_reference", _characterToLevelUp).transform;
            CharacterName(Node("Name", c));
            Node("Level", c).Add<CharacterSheetLevelView>().Set("_text", Text("LevelText", c)).Set("_format", "Level {0}");
            Node("Medals", c).Add<CharacterSheetMedalsView>().Set("_medalCount", Count(c, "Medals", "Medals given: {0}"))
                .Set("_maxMedalCount", Count(c, "MaxMedals", "(at most {0})"));
            var row = Prefab("TreeLevel").Add<CharacterLevelAbilityTreeView>();
            row.Set("_levelTarget", Count(row.transform, "Level", "Tree, level {0}:"));
            var item = Prefab("TreeAbility").Add<AbilityTooltipItemView>();
            item.Set("_name", Text("Name", item.transform));
            row.Set("_view", Node("Abilities", row.transform).Add<AbilityListContextView>().Pooled("_pooler", item, row.transform));
            Node("Tree", c).Add<CharacterAbilityTreeView>().Pooled("_pooler", row, c).Set("_separatorPooler", null);

            // The choices, and the one picked (its lock in the profile).
            AbilityChoices(l, "Choices");
            var picked = Node("Picked", l).Add<AbilityUI>().Set("_reference", Shared<AbilityReference>());
            AbilityText(picked.transform, "Picked: {0}");
            picked.gameObject.Add<AbilityLockView>().Set("_character", c.GetComponent<CharacterSheetUI>())
                .Set("_isLocked", Flag(Text("Locked", picked.transform, "(locked in the barracks)")));

            var validate = Button("Validate", l);
            levelUp.Set("_validate", validate);
            Branch(levelUp, next, new TransitionView[] { Transition<LevelUpTransition>(name + "Apply") });
            Node("LevelUpAdmin", l).Add<LevelUpAdminInterface>().Set("_random", RewardRandom);
            return levelUp;
        }

        /// <summary>The abilities offered: one entry each, picking one sets the picked ability.</summary>
        private void AbilityChoices(Transform parent, string name)
        {
            GameObject list = Node(name, parent);
            GameObject entry = Entry();
            var item = entry.Add<SelectorItem<AbilityContext>>().Set("_label", entry.transform.GetComponentInChildren<TMP_Text>(true));
            list.Add<AbilityListUIController>().Pooled("_pooler", item, list.transform);
        }

        /// <summary>An ability view's text (<paramref name="format"/> around its name, description and the grade it replaces).</summary>
        private static void AbilityText(Transform view, string format)
        {
            view.gameObject.Add<AbilityNameView>().Set("_text", Text("Ability", view)).Set("_format", format);
        }
    }
}
