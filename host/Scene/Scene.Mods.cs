using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.GUI.Popups;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.Outpost;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons.UI;
using UnityEngine;
using UnityEngine.UI;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 14: the weapon mods' views. A mod's tile (its grade, abilities and icon); the mod reward's detail (the mods of the
    /// offer the pointer is over, else of the one picked: the weapon's now, after, and the new one); the armory's mod chains
    /// of the system picked (rarity, grades, lock, price, Buy); the outpost's mods: the picked offer's mods, bought on its slot
    /// or bought back, and the mods on the weapons of the character picked, each with its selling price, sold by its tile.
    /// </summary>
    internal partial class Scene
    {
        /// <summary>A mod's tile (a prefab, or <paramref name="tile"/>; handed its mod): its grade, the abilities it gives, its icon; "(no mod)" when none.</summary>
        private WeaponModContextUI ModTile(string name, GameObject tile = null)
        {
            tile ??= Prefab(name);
            Transform t = tile.transform;
            var ui = tile.Add<WeaponModContextUI>().Unwired("_reference");
            tile.Add<WeaponModContextIsNullView>().Set("_isNull", Flag(Text("NoMod", t, "(no mod)")));
            tile.Add<WeaponModContextRarityView>().Set("_rarityLevel", Count(t, "Grade", "grade {0}"));
            var icon = Node("Icon", t).Add<Image>();
            tile.Add<WeaponModContextSpriteView>().Set("_target", icon.gameObject.Add<SpriteTarget>().Set("_image", icon));
            GameObject abilities = Node("Abilities", t), ability = Prefab("ModAbility");
            var item = ability.Add<SelectorItem<AbilityContext>>().Set("_label", Text("Name", ability.transform));
            tile.Add<WeaponModContextAbilityListView>().Set("_listController", abilities.Add<AbilityListUIController>()
                .Pooled("_pooler", item, abilities.transform).Unwired("_entries").Unwired("_selected"));
            return ui;
        }

        /// <summary>A titled list of mods (given by its view), one <paramref name="tile"/> each.</summary>
        private static WeaponModContextListController ModList(Transform parent, string name, string title, WeaponModContextUI tile)
        {
            Text(name + "Title", parent, title);
            GameObject list = Node(name, parent);
            var item = tile.gameObject.Add<WeaponModContextControllerItem>().Set("_ui", tile);
            return list.Add<WeaponModContextListController>().Pooled("_pooler", item, list.transform).Unwired("_entries");
        }

        /// <summary>An offer's mods: the slots it has, those of the weapon now, after, and the one it adds (in its slot).</summary>
        private void ModsSplit(ArsenalModRewardUI view, WeaponModContextUI newTile)
        {
            Transform v = view.transform;
            view.gameObject.Add<ArsenalModRewardModsSplitView>().Set("_maxMods", Content.ModSlots).Set("_maxModsTarget", Count(v, "ModSlots", "mod slots: {0}"))
                .Set("_baseList", ModList(v, "ModsNow", "mods now:", ModTile("ModNow"))).Set("_moddedList", ModList(v, "ModsAfter", "mods after:", ModTile("ModAfter")))
                .Set("_newList", ModList(v, "NewMod", "new:", newTile));
        }

        /// <summary>
        /// The mod reward's detail, beside the offer <paramref name="picked"/>: the pointer over an offer (its trigger
        /// `ModOffer`, on each <paramref name="offer"/>) shows that one's mods, else the picked one's; none offered says so.
        /// </summary>
        private void ModRewardDetail(Transform screen, ArsenalModRewardUI offer, ArsenalModRewardUI picked)
        {
            var popup = Asset<ArsenalModRewardReference>("ModRewardPopup");
            offer.gameObject.Add<ArsenalModRewardPopupActivation>().Set("_trigger", Node("ModOffer", offer.transform).Add<PopupTrigger>()).Set("_popupReward", popup);
            var hovered = Node("HoveredOffer", screen).Add<ArsenalModRewardUI>().Set("_reference", popup);
            var detail = Node("Detail", screen).Add<ArsenalModRewardUI>().Unwired("_reference");
            picked.gameObject.Add<ArsenalModRewardPriorizer>().Set("_prio", new List<ArsenalModRewardUI> { hovered }).Set("_target", detail);
            Text("DetailTitle", detail.transform, "the mods of the offer hovered, else picked:");
            detail.gameObject.Add<ArsenalModRewardIsNullView>().Set("_target", Flag(Text("NoOffer", detail.transform, "(no mod offered)")));
            ModsSplit(detail, ModTile("NewMod"));
        }

        /// <summary>
        /// The armory's mod chains of the system picked, as FillMacroModsList fills them: split (the AoE ones apart) into the
        /// chains' <paramref name="selector"/> (each <paramref name="entry"/> with its rarity) and a list of their grades.
        /// </summary>
        private void ArmoryModChains(Transform armory, GameObject entry, ModChainContextSelector selector)
        {
            Transform e = entry.transform;
            entry.Add<ModChainContextRarityView>().Set("_rarityLevel", Count(e, "Rarity", "rarity {0}"));
            entry.Add<ModChainDemoLocked>().Set("_locked", Flag(Text("DemoLocked", e, "(not in the demo)")));
            // The split listens to the chains before the system's view fills them (a parent is enabled before its children).
            var split = armory.gameObject.Add<SplitModChainList>().Set("_source", Shared<ModChainList>()).Set("_list", Asset<ModChainList>("ArmoryModChainsShown"));
            GameObject chain = Prefab("ModChain");
            Transform c = chain.transform;
            var ui = chain.Add<ModChainContextUI>().Unwired("_reference");
            chain.Add<ModChainContextModsView>().Set("_mods", ModList(c, "Grades", "grades:", ModTile("Grade")));
            chain.Add<ModChainContextAoeView>().Set("_aoeView", Node("Aoe", c).Add<AoEPatronView>().Set("_text", Text("AoeCells", c)))
                .Set("_hasAoe", Flag(Text("HasAoe", c, "(area of effect)")));
            Text("ModChainGradesTitle", armory, "Their grades:");
            GameObject list = Node("ModChainGrades", armory);
            var controller = list.Add<ModChainContextListController>().Unwired("_entries")
                .Pooled("_pooler", chain.Add<ModChainContextControllerItem>().Set("_ui", ui), list.transform);
            split.Set("_listSelector", selector).Set("_listController", controller);
        }

        /// <summary>
        /// The shop's mods: the picked offer's mods (its new one bought on its slot, or bought back, through Confirm:
        /// <paramref name="buy"/>'s branch); on the sale screen, the mods on the weapons of the character picked, each with its
        /// selling price and its Sell; the outpost shows the last mod sold.
        /// </summary>
        private void ShopMods(ShopBuyController buy, ShopSellController sell, StateController outpost, CharacterReference character)
        {
            StateBranch bought = buy.Get<List<StateBranch>>("_nextStates").Find(b => b.state.name == "Bought");
            Transform s = buy.transform, t = sell.transform;
            var picked = Node("PickedOffer", s).Add<OutpostEntryUI>().Set("_reference", Shared<OutpostEntryReference>());
            var offer = Node("Offer", picked.transform).Add<ArsenalModRewardUI>().Unwired("_reference");
            Text("PickedOfferTitle", offer.transform, "Offer picked, its mods:");
            picked.gameObject.Add<OutpostEntryModRewardView>().Set("_view", offer).Set("_anyModReward", Flag(offer));
            var activator = Node("BuyMod", s).Add<StateActivator>().Set("_target", bought.state).Set("_transitions", bought.transitions);
            var condition = Node("ModPicked", s).Add<StateCondition>().Set("_conditions", new List<FsmCondition> { Asset<ReferenceSetCondition>("OfferPicked")
                .Set("_reference", Shared<OutpostEntryReference>()) });
            LButton confirm = buy.Get<LButton>("_buyConfirmButton");
            WeaponModContextUI newMod = ModTile("BoughtMod");
            newMod.gameObject.Add<WeaponModContextBuyOnSlotView>().Set("_target", Flag(Text("OnSlot", newMod.transform, "(goes on this slot)")))
                .Set("_button", confirm).Set("_activator", activator).Set("_clickCondition", condition);
            newMod.gameObject.Add<WeaponModContextRebuyOnSlotView>().Set("_button", confirm).Set("_activator", activator).Set("_clickCondition", condition);
            ModsSplit(offer, newMod);

            // The sale: a mod's tile picks its sale entry and sets its mod to sell (the sale screen's activator then sells it).
            var toSell = Shared<WeaponModContextReference>();
            WeaponModContextUI tile = ModTile("SaleMod");
            Transform e = tile.transform;
            tile.gameObject.Add<WeaponModContextSellPriceView>().Set("_target", Count(e, "SellPrice", "sells for {0}"));
            LButton sellMod = Button("SellMod", e);
            var sale = Node("Sale", e).Add<OutpostSaleEntryUI>().Unwired("_reference");
            sale.gameObject.Add<OutpostSaleEntrySelectorView>().Set("_button", sellMod).Set("_isSelected", Flag(Text("ToSell", sale.transform, "(picked to sell)")));
            tile.gameObject.Add<WeaponModContextGetSaleContextView>().Set("_ui", sale).Set("_anyEntryFound", Flag(Text("ForSale", e, "(for sale)")));
            // Its mod set to sell once the sale entry is picked: the view hears the button after the entry's view (its node comes after).
            Node("SellView", e).Add<WeaponModContextSellView>().Set("_toSell", toSell).Set("_target", Flag(sellMod)).Set("_button", sellMod);
            WeaponDataView slot = WeaponView();
            slot.gameObject.Add<WeaponDataModsView>().Set("_maxMods", Content.ModSlots).Set("_maxModsTarget", Count(slot.transform, "MaxMods", "mod slots: {0}"))
                .Set("_listController", ModList(slot.transform, "Mods", "mods:", tile));
            Weapons(Node("Equipment", t).Add<CharacterSheetUI>().Set("_reference", character).transform, slot);
            Transform last = Node("LastSold", outpost.transform).transform;
            Text("LastSoldTitle", last, "Last mod picked to sell:");
            last.gameObject.Add<WeaponModContextBridge>().Set("_reference", toSell).Set("_ui", ModTile("LastSold", Node("Mod", last)));
        }
    }
}
