using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Ammo;
using Rentetor.ValleLia.PlayerRun.Arsenal;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons.UI;
using UnityEngine;
using UnityEngine.UI;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 13 and 14: the arsenal reward (a weapon offered, put in a character's slot or in the inventory; weapons dragged
    /// between slots and inventory), the weapon-mod reward and the ammo reward (a magazine for the weapons of the character picked).
    /// </summary>
    internal partial class Scene
    {
        /// <summary>The arsenal reward, reached from <paramref name="from"/> when the mission earned it; Validate leads to <paramref name="next"/>.</summary>
        private void BuildArsenalReward(StateController from, StateController next)
        {
            var arsenal = AddState<ArsenalRewardController>("ArsenalReward");
            var character = Asset<CharacterReference>("ArsenalCharacter");
            Branch(from, arsenal, new TransitionView[] { Transition<InitArsenalTransition>("InitArsenal").Set("_arsenalType", Content.Arsenal.RewardType)
                .Set("_selectedCharacter", character) },
                new FsmCondition[] { Earned(Content.Arsenal) });

            // The offers; the character picked (its recipient entry kept by a controller of its own), its slots, the inventory.
            Transform a = arsenal.transform;
            Text("Title", a, "Arsenal reward");
            GameObject offers = Node("Offers", a);
            GameObject entry = Entry();
            var view = Node("View", entry.transform).Add<ArsenalWeaponRewardUI>().Unwired("_reference");
            view.gameObject.Add<ArsenalRewardIsAmmoView>().Set("_target", Flag(Text("Ammo", view.transform, "(one more magazine for every weapon)")));
            view.gameObject.Add<ArsenalWeaponRewardElement>().Set("_rect", view.gameObject.Add<RectTransform>()).Set("_proxy", view.gameObject.Add<TransformProxy>());
            var item = entry.Add<ArsenalWeaponRewardSelectorItem>().Set("_label", entry.transform.GetComponentInChildren<TMPro.TMP_Text>(true)).Set("_view", view);
            offers.Add<ArsenalWeaponRewardSelector>().Pooled("_pooler", item, offers.transform);
            var offer = Node("Offer", a).Add<ArsenalWeaponRewardUI>().Set("_reference", Shared<ArsenalWeaponRewardReference>());
            Text("OfferLabel", offer.transform, "Offer picked:");
            CharacterList(a, "Party", _partyCharacters, character); // the party's tabs: the character picked, whose recipient entry the controller below keeps
            var recipient = Node("Recipient", a).Add<TransitionsController>();
            recipient.Set("_initialState", Node("Character", recipient.transform).Add<ArsenalCharacterController>().Set("_character", character));
            var sheet = Node("Character", a).Add<CharacterSheetUI>().Set("_reference", character);
            WeaponDataView offerWeapon = WeaponView(Node("Weapon", offer.transform)).Unwired("_reference");
            WeaponPanel(offerWeapon);
            offer.gameObject.Add<ArsenalWeaponRewardDataView>().Set("_owner", sheet).Set("_dataView", offerWeapon);
            Weapons(sheet.transform, ArsenalSlot());
            Inventory(a, ArsenalSlot());
            ArsenalOfferViews(a, view, offer, sheet, character);

            // What Validate would do, and Validate.
            arsenal.Set("_validateButton", Button("Validate", a)).Set("_selectedCharacter", sheet)
                .Set("_slotCharacter", Flag(Text("ToSlot", a, "Goes to the slot picked")))
                .Set("_slotInventory", Flag(Text("ToInventory", a, "Goes to the inventory")))
                .Set("_hasFormerToInventory", Flag(Text("FormerToInventory", a, "The weapon it replaces goes to the inventory")))
                .Set("_canUse", Flag(Text("CanUse", a, "The character can use it")))
                .Set("_isSlotValid", Flag(Text("SlotValid", a, "The slot takes it")));
            Branch(arsenal, next, new TransitionView[] { Transition<ApplyArsenalRewardTransition>("ApplyArsenalReward").Set("_maxAmmo", Content.MaxAmmo) });
        }

        /// <summary>
        /// Job 14: the weapon-mod reward, reached from <paramref name="from"/> when the mission earned it: the mods offered for the
        /// party's weapons (owner, weapon before and after, what changes); Validate puts the one picked on its weapon (in place of
        /// its chain's lower grade), Refuse gives coins. Both lead to <paramref name="next"/>.
        /// </summary>
        private void BuildModReward(StateController from, StateController next)
        {
            var mods = AddState<ArsenalModRewardController>("ModReward");
            Branch(from, mods, new TransitionView[] { Transition<InitArsenalModTransition>("InitArsenalMod").Set("_arsenalType", Content.ArsenalMod.RewardType) },
                new FsmCondition[] { Earned(Content.ArsenalMod) });
            Transform m = mods.transform;
            Text("Title", m, "Weapon-mod reward");
            Coins(m);
            GameObject offers = Node("Offers", m);
            GameObject entry = Entry();
            var view = ModRewardView(entry.transform);
            Transform v = view.transform;
            v.gameObject.Add<ArsenalModRewardIsLevelUpView>().Set("_target", Flag(Text("Upgrade", v, "(replaces its lower grade)")));
            foreach ((Rentetor.ValleLia.Characteristics.Characteristic characteristic, string format) in new[]
                         { (Content.MaxAmmo, "max ammo {0:+0;-0}"), (Content.Damage, "damage {0:+0;-0}"), (Content.AmmoPerAttack, "ammo a shot {0:+0;-0}") })
            {
                var delta = Count(v, characteristic.name, format);
                v.gameObject.Add<ArsenalModRewardIsCharacteristicUpgradedView>().Set("_characteristic", characteristic).Set("_delta", delta)
                    .Set("_isModified", Flag(delta.Get<TMPro.TMP_Text>("_text")));
            }
            var item = entry.Add<ArsenalModRewardSelectorItem>().Set("_label", entry.transform.GetComponentInChildren<TMPro.TMP_Text>(true)).Set("_view", view);
            offers.Add<ArsenalModRewardSelector>().Pooled("_pooler", item, offers.transform);
            var picked = Node("Picked", m).Add<ArsenalModRewardUI>().Set("_reference", Shared<ArsenalModRewardReference>());
            var rarity = Node("Mod", picked.transform).Add<WeaponModContextUI>().Unwired("_reference");
            rarity.gameObject.Add<WeaponModContextRarityView>().Set("_rarityLevel", Count(rarity.transform, "Grade", "Picked: grade {0}"));
            picked.gameObject.Add<ArsenalModRewardToContextView>().Set("_view", rarity);
            ModRewardDetail(m, view, picked);
            RerollView(m, Content.ArsenalReroll);
            mods.Set("_refuseButton", Button("Refuse", m)).Set("_validateButton", Button("Validate", m))
                .Set("_selectedCharacterReference", Asset<CharacterReference>("ModRewardCharacter"));
            Branch(mods, next, new TransitionView[] { Transition<ApplyArsenalModRewardTransition>("ApplyArsenalModReward") });
            Node("ModRewardAdmin", m).Add<ArsenalModRewardAdminInterface>().Set("_arsenalModType", Content.ArsenalMod.RewardType);
        }

        /// <summary>A mod offer's view (handed its offer): its owner, the weapon before and after.</summary>
        private ArsenalModRewardUI ModRewardView(Transform parent)
        {
            var view = Node("View", parent).Add<ArsenalModRewardUI>().Unwired("_reference");
            Transform v = view.transform;
            var owner = Node("Owner", v).Add<CharacterSheetUI>().Unwired("_reference");
            CharacterName(Node("Name", owner.transform));
            v.gameObject.Add<ArsenalModRewardOwnerView>().Set("_owner", owner);
            WeaponDataView Weapon(string name, string label)
            {
                Text(name + "Label", v, label);
                return WeaponView(Node(name, v)).Unwired("_reference");
            }
            WeaponDataView before = Weapon("Before", "before:"), modded = Weapon("After", "after:");
            WeaponPanel(modded);
            v.gameObject.Add<ArsenalModRewardWeaponsView>().Set("_baseWeapon", before).Set("_moddedWeapon", modded);
            return view;
        }

        /// <summary>The ammo reward, reached from <paramref name="from"/> when the mission earned it; it goes on by itself when it covers the party.</summary>
        private void BuildAmmoReward(StateController from, StateController next)
        {
            var ammo = AddState<AmmoController>("AmmoReward");
            var character = Asset<CharacterReference>("AmmoCharacter");
            var reward = Asset<MissionRewardReference>("AmmoReward");
            MissionRewardType ammoType = Content.AmmoCrate.RewardType;
            Branch(from, ammo, conditions: new FsmCondition[] { Earned(Content.AmmoCrate) });
            Transform m = ammo.transform;
            Text("Title", m, "Ammo reward");
            ammo.Set("_ammoType", ammoType).Set("_rewardCategory", EMissionRewardCategory.Trade).Set("_missionReward", reward).Set("_character", character)
                .Set("_validateButton", Button("Validate", m)).Set("_needCharacterSelectionTarget", Flag(Text("PickCharacter", m, "Pick who gets it")));
            CharacterList(m, "Party", _partyCharacters, character);
            var slot = WeaponView();
            Transform s = slot.transform;
            s.gameObject.Add<AmmoRewardWeaponView>().Set("_ammoPerAttack", Content.AmmoPerAttack).Set("_maxAmmo", Content.MaxAmmo).Set("_reward", reward)
                .Set("_ammoType", ammoType).Set("_recipient", character).Set("_anyAmmoGained", Flag(Text("Refill", s, "refilled")))
                .Set("_ammoGained", Count(s, "Gained", "+{0}"));
            Weapons(Node("Character", m).Add<CharacterSheetUI>().Set("_reference", character).transform, slot);
            Node("Skip", m).Add<StateActivator>().Set("_target", next).Set("_autoActivation", true)
                .Set("_conditions", new List<FsmCondition> { Shared<AmmoAutoSkipCondition>().Set("_missionReward", reward).Set("_ammoType", ammoType) });
            Branch(ammo, next, new TransitionView[] { Transition<ApplyAmmoReward>("ApplyAmmoReward").Set("_character", character) });
        }

        /// <summary>A weapon slot of the arsenal: its weapon; picking it for the reward; its place for the moves; dragging it and dropping on it.</summary>
        private WeaponDataView ArsenalSlot()
        {
            WeaponDataView slot = WeaponView();
            Transform s = slot.transform;
            s.gameObject.Add<ArsenalRewardWeaponSlotSelectorElement>().Set("_button", Button("Take", s))
                .Set("_canSelect", Flag(Text("Fits", s, "fits"))).Set("_isSelected", Flag(Text("Picked", s, "(picked)")));
            s.gameObject.Add<WeaponDataElement>().Set("_rect", s.gameObject.Add<RectTransform>()).Set("_proxy", s.gameObject.Add<TransformProxy>());
            s.gameObject.Add<InventoryWeaponDragSelector>().Set("_button", Button("Drag", s)).Set("_isDragging", Flag(Text("Dragged", s, "(dragged)")));
            s.gameObject.Add<InventoryWeaponDropSelector>().Set("_button", Button("Drop", s));
            return slot;
        }

        /// <summary>The weapons in the slots of the character of <paramref name="sheet"/>, one <paramref name="slot"/> view each.</summary>
        private void Weapons(Transform sheet, WeaponDataView slot)
        {
            CharacterName(Node("Name", sheet));
            var layout = Node("Weapons", sheet).Add<WeaponSlotLayout>();
            foreach (string id in new[] { "Primary", "special" })
                layout.Get<List<WeaponSlotLayout.WeaponSlotRoot>>("_roots").Add(new WeaponSlotLayout.WeaponSlotRoot { key = id, value = layout.transform });
            layout.gameObject.Add<CharacterSheetWeaponsView>().Set("_layout", layout).Pooled("_pooler", slot, layout.transform);
        }

        /// <summary>
        /// The offers' views: each offer's type and the pointer over it (the offer hovered); the recipient's sheet; the offer
        /// shown (the one hovered, else the one picked) with the character it goes to and its max ammo in that character's hands.
        /// </summary>
        private void ArsenalOfferViews(Transform a, ArsenalWeaponRewardUI view, ArsenalWeaponRewardUI offer, CharacterSheetUI sheet, CharacterReference character)
        {
            var hovered = Asset<ArsenalWeaponRewardReference>("HoveredArsenalReward");
            Transform v = view.transform;
            v.gameObject.Add<ArsenalRewardIsWeaponView>().Set("_target", Flag(Text("IsWeapon", v, "(a weapon)")));
            GameObject pointer = Node("Offer", v);
            v.gameObject.Add<ArsenalWeaponRewardPopupActivation>().Set("_trigger", pointer.Add<Rentetor.Tools.GUI.Popups.PopupTrigger>()).Set("_popupReward", hovered);
            v.gameObject.Add<ArsenalWeaponRewardPopupTrigger>().Set("_trigger", pointer.Add<Rentetor.Tools.GUI.Popups.LinkTrigger>()).Set("_owner", character);

            Node("RecipientSheet", a).Add<ArsenalCharacterEntryUI>().gameObject.Add<ArsenalCharacterSheetView>().Set("_sheetView", sheet);
            offer.gameObject.Add<ArsenalRewardIsNullView>().Set("_target", Flag(Text("NoOffer", offer.transform, "(no offer)")));
            var shown = Node("Shown", a).Add<ArsenalWeaponRewardUI>().Unwired("_reference");
            Transform s = shown.transform;
            Text("ShownLabel", s, "Offer shown:");
            shown.gameObject.Add<ArsenalRewardIsAmmoView>().Set("_target", Flag(Text("Ammo", s, "(one more magazine for every weapon)")));
            var weapon = Node("Sheet", s).Add<WeaponSheetView>().Unwired("_reference");
            var named = Node("Weapon", weapon.transform).Add<WeaponDataView>().Unwired("_reference"); // its name: the sheet's ammo isn't the recipient's
            var weaponName = Node("WeaponName", named.transform).Add<RentetorText>();
            weaponName.gameObject.Add<WeaponDataNameView>().Set("_text", weaponName);
            weapon.gameObject.Add<WeaponSheetDataView>().Set("_dataView", named).Set("_ammo", Content.MaxAmmo).Unwired("_owner");
            shown.gameObject.Add<ArsenalWeaponRewardSheetView>().Set("_sheetView", weapon);
            Text("OwnerLabel", s, "goes to:");
            var owner = Node("Owner", s).Add<WeaponDataView>().Unwired("_reference");
            var name = Node("Character", owner.transform).Add<CharacterSheetUI>().Unwired("_reference");
            CharacterName(Node("Name", name.transform));
            // The recipient's max ammo for it (its abilities counted), which a slot gives it.
            GameObject maxAmmo = Node("MaxAmmo", owner.transform);
            maxAmmo.Add<WeaponDataCharacteristicValueView>().Set("_characteristic", Content.MaxAmmo).Set("_text", maxAmmo.Add<RentetorText>()).Set("_linkWholeText", false);
            owner.gameObject.Add<WeaponDataOwnerView>().Set("_view", name);
            shown.gameObject.Add<ArsenalWeaponRewardDataView>().Set("_owner", sheet).Set("_dataView", owner);
            offer.gameObject.Add<ArsenalWeaponRewardPriorizer>().Set("_target", shown)
                .Set("_prio", new List<ArsenalWeaponRewardUI> { Node("Hovered", a).Add<ArsenalWeaponRewardUI>().Set("_reference", hovered) });
        }

        /// <summary>The inventory, four weapons a page.</summary>
        private void Inventory(Transform parent, WeaponDataView slot)
        {
            Text("InventoryTitle", parent, "Inventory:");
            GameObject inventory = Node("Inventory", parent);
            Node("Pages", parent).Add<InventoryWeaponsView>().Set("_paginationLeft", Button("PreviousPage", parent)).Set("_paginationRight", Button("NextPage", parent))
                .Pooled("_pooler", slot, inventory.transform).Set("_separatorPooler", null);
        }
    }
}
