using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 35: the character panels. The barracks' character (its text, colour, portrait, health, weapon systems, the abilities
    /// its pools and kit give); the run's party on the map (the panel of the member picked: level, XP text and bar, health, weapons,
    /// abilities) and in the outpost (a card each); each character's level, weapons and abilities on the mission result.
    /// </summary>
    internal partial class Scene
    {
        /// <summary>The barracks' character panel <paramref name="c"/>: its text, colour, portrait, health, systems and abilities (one picked sets <paramref name="ability"/>).</summary>
        private void BarracksCharacterPanel(Transform c, WeaponSystemList systems, AbilityReference ability)
        {
            TMP_Text role = Text("Role", c);
            role.gameObject.Add<CharacterSheetTextView>().Set("_text", role);
            Portrait(c);
            Health(c);
            Text("SystemsTitle", c, "Weapon systems:");
            GameObject list = Node("WeaponSystems", c), entry = Entry();
            var controller = list.Add<WeaponSystemUIController>().Unwired("_entries").Unwired("_selected")
                .Pooled("_pooler", entry.Add<SelectorItem<WeaponSystem>>().Set("_label", entry.transform.GetComponentInChildren<TMP_Text>(true)), list.transform);
            list.Add<CharacterSheetWeaponSystemsView>().Set("_systems", systems).Set("_controller", controller).Set("_includeCommon", true);
            Abilities(c, false, ability);
            // The abilities of all its kits.
            Text("KitAbilitiesTitle", c, "Abilities of its kits:");
            var item = Prefab("KitAbility").Add<AbilityTooltipItemView>();
            item.Set("_name", Text("Name", item.transform));
            GameObject kitAbilities = Node("KitAbilities", c);
            kitAbilities.Add<CharacterStartAbilitiesListView>().Pooled("_pooler", item, kitAbilities.transform);
        }

        /// <summary>The run's party on the map: the panel of the member picked.</summary>
        private void PartyPanel(Transform m)
        {
            var picked = Asset<CharacterReference>("PartyCharacter");
            CharacterList(m, "Party", _partyCharacters, picked);
            var panel = Node("Member", m).Add<CharacterSheetUI>().Unwired("_reference");
            Transform p = panel.transform;
            Node("Switch", m).Add<CharacterSheetSwitchAnimation>().Set("_reference", picked).Set("_nextUI", panel).Set("_nextTransform", p)
                .Set("_nextCanvasGroup", p.gameObject.Add<CanvasGroup>()).Set("_duration", new Values.FloatValueRef(0.2f));
            Node("None", p).Add<CharacterSheetNullView>().Set("_isNull", Flag(Text("NoMember", p, "Pick a party member to see its panel")));
            CharacterName(Node("Name", p));
            Portrait(p);
            Node("Level", p).Add<CharacterSheetLevelView>().Set("_text", Text("LevelText", p)).Set("_format", "Level {0}");
            Node("Xp", p).Add<CharacterSheetXpTextView>().Set("_text", Text("XpText", p));
            Node("XpBarView", p).Add<CharacterSheetXpBarView>().Set("_ratioBar", Node("XpBar", p).Add<RectTransform>())
                .Set("_isEmpty", Flag(Text("XpEmpty", p, "(no XP yet)"))).Set("_isFull", Flag(Text("XpFull", p, "(XP full: a level up is due)")));
            Health(p);
            Weapons(p);
            Abilities(p, true);
        }

        /// <summary>The party's cards (icon, name, level, XP), one a party place, in the outpost's placeholder (made anew at each visit).</summary>
        private void PartyCards(Transform parent)
        {
            for (int i = 0; i < Assets.Characters.GetValue.Count; i++)
            {
                Transform card = Node("Card" + i, parent).transform;
                card.gameObject.Add<PlayerCharacterView>().Set("_characterIndex", i).Set("_portrait", Node("Icon", card).Add<Image>())
                    .Set("_name", Text("Name", card)).Set("_level", Text("Level", card)).Set("_xp", Text("Xp", card));
            }
        }

        /// <summary>A character's level, weapons and abilities on the mission result (its entry <paramref name="e"/>).</summary>
        private void ResultCharacter(Transform e)
        {
            Node("Level", e).Add<CharacterSheetLevelView>().Set("_text", Text("LevelText", e)).Set("_format", "Level {0}");
            Weapons(e);
            var item = Prefab("ResultAbility").Add<AbilityTooltipItemView>();
            item.Set("_name", Text("Name", item.transform));
            GameObject abilities = Node("Abilities", e);
            abilities.Add<CharacterSheetAbilitiesListView>().Pooled("_pooler", item, abilities.transform);
        }

        /// <summary>The party member's weapon in each slot, with its data (name, ammo).</summary>
        private void Weapons(Transform parent)
        {
            foreach (WeaponSlotsConstraints.Slot slot in Content.Slots.Get<List<WeaponSlotsConstraints.Slot>>("_slots"))
            {
                GameObject weapon = Node(slot.slotId, parent);
                weapon.Add<CharacterSheetWeaponDataView>().Set("_slotId", slot.slotId).Set("_view", WeaponView(Node("Weapon", weapon.transform)).Unwired("_reference"));
            }
        }

        /// <summary>The character's colour (tinting its background) and portrait, blank placeholders printed by name.</summary>
        private static void Portrait(Transform parent)
        {
            GameObject colour = Node("Colour", parent);
            colour.Add<Image>();
            colour.Add<CharacterSheetColorView>().Set("_target", colour.Add<ColorTarget>());
            GameObject portrait = Node("Portrait", parent);
            portrait.Add<Image>();
            portrait.Add<CharacterSheetSpriteView>().Set("_target", portrait.Add<SpriteTarget>());
        }

        /// <summary>The character's health, its abilities' modifiers counted (those of the party's save).</summary>
        private void Health(Transform parent) => Node("Health", parent).Add<CharacterSheetCharacteristicView>().Set("_characteristic", Content.Health)
            .Set("_formattedText", Node("HealthText", parent).Add<RentetorText>()).Set("_format", "{0}: {1}");

        /// <summary>
        /// The character's special actions and other abilities: the party's (<paramref name="saved"/>), else its pools' and kit's,
        /// each with its lock and price in the barracks, where one picked sets <paramref name="picked"/>.
        /// </summary>
        private void Abilities(Transform parent, bool saved, AbilityReference picked = null)
        {
            AbilityListControllerWrapper List(string name, string title)
            {
                Text(name + "Title", parent, title);
                GameObject list = Node(name, parent), entry = Entry();
                var item = picked == null ? entry.Add<SelectorItem<AbilityContext>>() : AbilityLock(entry.transform, parent.GetComponent<CharacterSheetUI>());
                var controller = list.Add<AbilityListUIController>().Unwired("_entries").Unwired("_selected").Set("_selected", picked)
                    .Pooled("_pooler", item.Set("_label", entry.transform.GetComponentInChildren<TMP_Text>(true)), list.transform);
                return new AbilityListControllerWrapper().Unwired("_list").Set("_controller", controller);
            }
            Node("Abilities", parent).Add<CharacterSheetAbilitiesView>().Set("_useSaveData", saved)
                .Set("_specialAction", List("SpecialActions", "Special actions:")).Set("_otherAbilities", List("OtherAbilities", "Abilities:"));
        }
    }
}
