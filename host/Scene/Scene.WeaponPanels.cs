using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.GUI.Popups;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Descriptions;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.ValleLia.TacticMap.Weapons.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 35: the weapon panels (a weapon's icon, values, area of effect, abilities, mods, owner, slot and the systems it
    /// takes, who can use it) on the arsenal offer, the mod offers' weapons and the armory's weapon; the popup that the
    /// pointer over a weapon opens (its description, resolved from the weapon's link, and the abilities its mods add).
    /// </summary>
    internal partial class Scene
    {
        private StringValue _hoverLink;
        private WeaponDataContextReference _popupWeapon;

        /// <summary>The link the pointer is over, which the popup shows.</summary>
        private StringValue HoverLink => _hoverLink ??= Asset<StringValue>("HoverLink");

        /// <summary>The weapon whose popup is open (the shared reference, that of the views left unset, is made before it).</summary>
        private WeaponDataContextReference PopupWeapon
        {
            get
            {
                if (_popupWeapon != null) return _popupWeapon;
                Shared<WeaponDataContextReference>();
                return _popupWeapon = Asset<WeaponDataContextReference>("PopupWeapon");
            }
        }

        /// <summary>Makes the pointer over <paramref name="node"/> open the popup of its link.</summary>
        private (PopupTrigger popup, LinkTrigger link) HoverTrigger(GameObject node) =>
            (node.Add<PopupTrigger>(), node.Add<LinkTrigger>().Set("_hoverLink", HoverLink));

        /// <summary>A weapon's panel under its view: shown while it has a weapon; the pointer over the view opens its popup.</summary>
        private void WeaponPanel(WeaponDataView view)
        {
            GameContent c = Content;
            Transform v = view.transform;
            CanvasFade data = Panel("Data", v), none = Panel("NoWeapon", v);
            Text("None", none.transform, "(no weapon)");
            Transform d = data.transform;
            d.gameObject.Add<WeaponDataNullView>().Set("_mainGroup", data).Set("_nullInstanceGroup", none);
            (PopupTrigger popup, LinkTrigger link) = HoverTrigger(view.gameObject);
            d.gameObject.Add<WeaponDataPopupTrigger>().Set("_trigger", link);
            d.gameObject.Add<WeaponDataPopupActivationView>().Set("_trigger", popup).Set("_popupWeapon", PopupWeapon);

            var icon = Node("Icon", d).Add<Image>();
            d.gameObject.Add<WeaponDataImageView>().Set("_targetSprite", icon.gameObject.Add<SpriteTarget>().Set("_image", icon));
            foreach (Rentetor.ValleLia.Characteristics.Characteristic characteristic in new[] { c.Damage, c.MaxAmmo, c.AmmoPerAttack, c.HitsPerAttack })
            {
                GameObject value = Node(characteristic.name, d);
                value.Add<WeaponDataCharacteristicValueView>().Set("_characteristic", characteristic).Set("_text", value.Add<RentetorText>()).Set("_linkWholeText", false);
            }
            GameObject aoe = Node("Aoe", d), grid = Node("AoeGrid", d);
            aoe.Add<WeaponDataAoeView>().Set("_text", aoe.Add<RentetorText>());
            grid.Add<WeaponDataAoeGridView>().Set("_view", grid.Add<AoEPatronView>().Set("_text", Text("Cells", grid.transform)));
            Text("AbilitiesTitle", d, "abilities:");
            Node("AbilityList", d).Add<WeaponDataAbilitiesListView>().Set("_listController", Labels<AbilityListUIController, AbilityContext>(d, "Abilities"));
            Node("ModList", d).Add<WeaponDataModsView>().Set("_maxMods", c.ModSlots).Set("_maxModsTarget", Count(d, "MaxMods", "mods (at most {0}):"))
                .Set("_selector", Labels<WeaponModContextSelector, WeaponModContext>(d, "Mods", Prefab("Mod").Add<WeaponModContextSelectorItem>()));
            Text("OwnerTitle", d, "owner:");
            var owner = Node("Owner", d).Add<CharacterSheetUI>().Unwired("_reference");
            CharacterName(Node("Name", owner.transform));
            d.gameObject.Add<WeaponDataOwnerView>().Set("_view", owner);
            foreach (string slot in new[] { "Primary", "special" })
                Node(slot + "Slot", d).Add<WeaponDataSlotTypeView>().Set("_id", slot).Set("_target", Flag(Text(slot + "SlotText", d, $"(a {slot} slot's weapon)")));
            // The systems its slot takes that its owner can use, among all (the armory's list of them, which the scene shares).
            Text("SystemsTitle", d, "its slot takes:");
            Node("SlotSystems", d).Add<WeaponDataSlotAvailableSystemView>()
                .Set("_controller", Labels<WeaponSystemUIController, WeaponSystem>(d, "Systems"));
            var sheet = Node("Sheet", d).Add<WeaponSheetView>().Unwired("_reference");
            d.gameObject.Add<WeaponDataSheetView>().Set("_sheetView", sheet);
            sheet.gameObject.Add<WeaponSheetCharactersThatCanUseView>().Set("_canUse", Characters(sheet.transform, "CanUse", "the party's who can use it:"))
                .Set("_canNotUse", Characters(sheet.transform, "CanNotUse", "who can't:"));
        }

        /// <summary>A list of names under <paramref name="parent"/>, its entries given by its view (no list of its own, nothing picked).</summary>
        private T Labels<T, TItem>(Transform parent, string name, SelectorItem<TItem> item = null) where T : MonoBehaviour
        {
            item ??= Prefab(name).Add<SelectorItem<TItem>>();
            item.Set("_label", Text("Label", item.transform));
            GameObject list = Node(name, parent);
            return list.Add<T>().Pooled("_pooler", item, list.transform).Unwired("_entries").Unwired("_selected");
        }

        /// <summary>A titled list of characters (its entries given by its view).</summary>
        private CharacterSelector Characters(Transform parent, string name, string title)
        {
            Text(name + "Title", parent, title);
            return Labels<CharacterSelector, CharacterSheet>(parent, name, Prefab("Character").Add<CharacterSelectorItem>());
        }

        /// <summary>The popup over every screen: the hovered link's description, the weapon's preview and the abilities its mods add.</summary>
        private void BuildPopup()
        {
            Transform p = Node("Popup", Root.transform).transform;
            var text = Text("PopupText", p);
            // The override's item (the popup's weapon): its title, and its preview (a view of its own, handed the weapon).
            GameObject item = Prefab("PopupWeapon");
            var title = Node("Title", item.transform).Add<LocalizeStringVariable>().Set("_format", "Weapon: {weapon}");
            title.Set("_text", title.gameObject.Add<TextMeshProUGUI>());
            var preview = Node("Preview", item.transform).Add<WeaponDataView>().Unwired("_reference");
            preview.Set("_elements", new List<WeaponDataUiElement> { preview.gameObject.Add<WeaponDataPreviewView>().Unwired("_selectedCharacter") });
            var itemView = item.Add<WeaponDataView>().Unwired("_reference").Set("_elements", new List<WeaponDataUiElement> {
                item.Add<WeaponDataLocalizationVariableView>().Set("_variable", title), item.Add<WeaponDataProxyView>().Set("_view", preview) });
            var overridePopup = Shared<WeaponDataOverridePopup>().Pooled("_pooler", item.Add<WeaponDataControllerUIItem>().Set("_ui", itemView), p);
            Shared<WeaponDataContextDescriptor>().Set("_damage", Content.Damage).Set("_hitsPerAttack", Content.HitsPerAttack);

            var hovered = Node("Hovered", p).Add<WeaponDataView>().Set("_reference", PopupWeapon);
            CanvasFade added = Panel("ModAbilities", hovered.transform);
            hovered.gameObject.Add<WeaponDataNullView>().Set("_mainGroup", added);
            Text("ModAbilitiesTitle", added.transform, "its mods add:");
            var ability = Prefab("ModAbility").Add<AbilityTooltipItemView>();
            ability.Set("_name", Text("Name", ability.transform));
            var abilities = Node("ModAbilityList", added.transform).Add<AbilityListContextView>().Pooled("_pooler", ability, added.transform);
            abilities.gameObject.Add<WeaponDataPopupListView>().Set("_pooler", abilities).Unwired("_hiddenAbilities");
            p.gameObject.Add<DescriptionPopup>().Set("_text", text).Set("_hoverLink", HoverLink)
                .Set("_resolvers", new List<LinkResolverModule> { Shared<WeaponDataContextLinkResolver>() })
                .Set("_overrides", new List<DescriptionOverride> { overridePopup });
        }
        /// <summary>
        /// The armory's weapon picked: its panel and the characters whose kits use it (those locked apart); the pointer over a
        /// weapon's tile opens its popup.
        /// </summary>
        private void ArmoryWeapon(Transform armory, WeaponSheetReference weapon, Transform tile, List<WeaponSheetUiElement> tileViews)
        {
            tileViews.Add(tile.gameObject.Add<WeaponSheetPopupTrigger>().Unwired("_selectedCharacter").Set("_trigger", HoverTrigger(tile.GetComponentInChildren<TMP_Text>(true).gameObject).link));
            WeaponDataView data = WeaponView(Node("WeaponData", armory));
            WeaponPanel(data.Unwired("_reference"));
            var sheet = Node("Weapon", armory).Add<WeaponSheetView>().Set("_reference", weapon);
            sheet.gameObject.Add<WeaponSheetDataView>().Set("_dataView", data).Set("_ammo", Content.MaxAmmo).Unwired("_owner");
            sheet.gameObject.Add<WeaponSheetCharactersCanUseByPackageView>().Set("_canUse", Characters(sheet.transform, "KitsUse", "in the kits of:"))
                .Set("_canNotUse", Characters(sheet.transform, "KitsDontUse", "in no kit of:"))
                .Set("_canUseLocked", Characters(sheet.transform, "LockedKitsUse", "in the kits of, still locked:"))
                .Set("_lockedCharacterLockWeapon", new BoolValueRef(true));
        }
        /// <summary>A unit's weapon on the mission's screen (named by the screen): its mods, as many as it takes (each by its ability).</summary>
        private WeaponInstanceModsView WeaponMods()
        {
            var view = Prefab("WeaponMods").Add<WeaponInstanceModsView>();
            Text("Name", view.transform);
            IntTarget maxMods = Count(view.transform, "MaxMods", "mods (at most {0}):");
            GameObject item = Prefab("Mod"), mods = Node("Mods", view.transform);
            var ui = item.Add<WeaponModContextUI>().Unwired("_reference");
            item.Add<WeaponModContextAbilityListView>().Set("_listController", Labels<AbilityListUIController, AbilityContext>(item.transform, "ModAbilities"));
            var list = mods.Add<WeaponModContextListController>().Pooled("_pooler", item.Add<WeaponModContextControllerItem>().Set("_ui", ui), mods.transform)
                .Unwired("_entries").Set("_separatorPooler", null);
            return view.Set("_maxMods", Content.ModSlots).Set("_maxModsTarget", maxMods).Set("_listController", list);
        }
    }
}
