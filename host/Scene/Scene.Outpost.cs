using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rentetor;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.PlayerRun.Ammo;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.Outpost;
using Rentetor.ValleLia.PlayerRun.Rerolls;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.UI;
using Rentetor.ValleLia.Weapons.UI;
using TMPro;
using UnityEngine.AddressableAssets;
using UnityEngine;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 18 and 17 (with job 16's medal pieces): the outpost after a region's boss. Its blank placeholder holds the party
    /// (a button each): one that can take a medal gets it (its next level previewed, then its level up). Rumi's shop sells
    /// strategic assets, the ammo crate and mods for the node's seed (Confirm pays and places the item); the party's mods sell
    /// (each then listed for rebuying); Margaret sells an ability upgrade. Rumi, Margaret and the mod reward each have a reroll.
    /// </summary>
    internal partial class Scene
    {
        /// <summary>The outpost, and the transitions into it: its shop drawn for the node, the mods for sale, the rerolls shown.</summary>
        private StateController _outpost;
        private TransitionView[] _enterOutpost;

        private StateController BuildOutpost(TransitionView saveRun)
        {
            GameContent c = Content;
            var unit = Asset<CharacterReference>("OutpostCharacter");
            var outpost = AddState<Rentetor.ValleLia.PlayerRun.Outpost.MedalController>("Outpost").Set("_selectedUnit", unit);
            _outpost = outpost;
            Transform o = outpost.transform;
            Text("Title", o, "Outpost: pick who gets a medal");
            Coins(o);
            Medals(o);
            OutpostEntryList assets = Asset<OutpostEntryList>("OutpostAssets"), rewards = Asset<OutpostEntryList>("OutpostRewards"),
                mods = Asset<OutpostEntryList>("OutpostMods"), weapons = Asset<OutpostEntryList>("OutpostWeapons");
            var init = Transition<InitOutpostTransition>("InitOutpost").Set("_outpostRoot", new TransformValueRef(o)).Set("_selectedCharacter", unit)
                .Set("_team", _partyCharacters).Set("_rewards", new[] { c.AmmoCrate }).Set("_assetEntries", assets).Set("_rewardEntries", rewards)
                .Set("_modEntries", mods);
            var loadSales = Transition<LoadOutpostSaleEntriesTransition>("LoadOutpostSaleEntries");
            var recompute = Transition<ShopRecomputeModsTransition>("ShopRecomputeMods").Set("_modEntries", mods);
            var rerolls = Asset<RerollList>("Rerolls");
            foreach (Reroll reroll in new[] { c.RumiReroll, c.MargaretReroll, c.ArsenalReroll }) rerolls.Add(reroll);
            _enterOutpost = new TransitionView[] { init, loadSales, Transition<UpdateRerollsTransition>("UpdateRerolls").Set("_rerolls", rerolls),
                Transition<ShopWeaponTransition>("ShopWeaponStock").Set("_step", ShopWeaponTransition.EStep.Stock).Set("_entries", weapons).Set("_stock", c.OutpostWeapons) };
            OutpostPlaceholder(unit);

            // A medal for a character that can take one more: its next level previewed, then given (and its level up).
            var preview = AddState<ScreenState>("MedalPreview");
            var afterMedal = AddState<ScreenState>("AfterMedal").Set("_passThrough", true);
            Branch(outpost, preview, new TransitionView[] { PreviewMedal(preview.transform, unit) },
                new FsmCondition[] { Shared<SelectedUnitCanReceiveMedalCondition>().Set("_selectedUnit", unit), Shared<HasMedalCondition>() });
            Activator<LButtonStateActivator>(Button("Confirm", preview.transform), afterMedal,
                new[] { Transition<OutpostLevelUpTransition>("OutpostLevelUp").Set("_selectedCharacter", unit) });
            Activator<LButtonStateActivator>(Button("Back", preview.transform), outpost);
            BuildLevelUp("OutpostLevelUp", afterMedal, out _);
            Branch(afterMedal, outpost);

            // Rumi's shop: the offers (asset, reward, mods, rebuys) with their prices; Confirm pays for the one picked, then places it.
            var shop = AddState<ShopBuyController>("Shop");
            var bought = AddState<ScreenState>("Bought").Set("_passThrough", true);
            Transform s = shop.transform;
            Text("Title", s, "Rumi's shop");
            Coins(s);
            var picked = Shared<OutpostEntryReference>();
            var shopCharacter = Asset<CharacterReference>("ShopCharacter");
            foreach ((string name, OutpostEntryList list) in new[] { ("Assets", assets), ("Rewards", rewards), ("Mods", mods), ("WeaponOffers", weapons) })
            {
                GameObject offers = Node(name, s), entry = Entry();
                var view = entry.Add<OutpostEntryUI>().Unwired("_reference");
                entry.Add<OutpostEntryPriceView>().Set("_purchased", Flag(Text("Bought", entry.transform, "(bought)")));
                ArsenalModRewardUI mod = ModRewardView(entry.transform);
                entry.Add<OutpostEntryModRewardView>().Set("_view", mod).Set("_anyModReward", Flag(mod));
                OutpostEntryViews(entry.transform, shopCharacter);
                var item = entry.Add<OutpostEntrySelectorItem>().Set("_label", entry.transform.GetComponentInChildren<TMP_Text>(true)).Set("_view", view);
                offers.Add<OutpostEntrySelector>().Set("_entries", list).Set("_selected", picked).Pooled("_pooler", item, offers.transform);
            }
            var shopReward = Asset<MissionRewardReference>("ShopReward");
            shop.Set("_selectedCharacter", shopCharacter).Set("_selectableEntries", new List<OutpostEntryList> { assets, rewards, mods, weapons })
                .Set("_missionRewardReference", shopReward).Set("_buyConfirmButton", Button("Confirm", s));
            RerollView(s, c.RumiReroll);
            Activator<LButtonStateActivator>(Button("Back", s), outpost);
            Activator<LButtonStateActivator>(Button("Shop", o), shop);
            Node("OutpostAdmin", s).Add<OutpostAdminInterface>().Set("_initTransition", init);
            Branch(shop, bought, ShopWeapons(s, shop, bought, picked, shopCharacter, weapons, mods, Transition<ShopPerformBuy>("ShopPerformBuy").Set("_entries", mods)));
            ReferenceSetCondition Bought(string name, RentetorScriptableObject reference) => Asset<ReferenceSetCondition>(name).Set("_reference", reference);
            var applyAsset = new TransitionView[] { Transition<ApplyStrategicAssetReward>("ShopApplyAsset").Set("_candidateStrategicAssets", Asset<SpecialActionProxyList>("ShopAssets")) };
            Branch(bought, shop, new TransitionView[] { Transition<ApplyArsenalModRewardTransition>("ShopApplyMod"), recompute, loadSales },
                new FsmCondition[] { Bought("ModBought", Shared<ArsenalModRewardReference>()) });
            Branch(bought, BuildReplaceAsset("ShopReplaceAsset", shop, applyAsset), new TransitionView[] { Transition<FillPlayerStrategicAsset>("ShopFillPlayerAssets") },
                new FsmCondition[] { Shared<StrategicAssetRewardNeedReplaceCondition>() });
            Branch(bought, shop, applyAsset, new FsmCondition[] { Bought("AssetBought", Shared<SpecialActionProxyReference>()) });
            Branch(bought, shop, new TransitionView[] { Transition<ApplyAmmoReward>("ShopApplyAmmo").Unwired("_character") },
                new FsmCondition[] { Bought("RewardBought", shopReward) });
            Branch(bought, shop);

            // The party's mods for sale: Sell gives the coins for the one picked and lists it for rebuying.
            var sell = AddState<ShopSellController>("Sell");
            Transform t = sell.transform;
            Text("Title", t, "Sell a mod");
            Coins(t);
            GameObject sales = Node("Sales", t), sale = Entry();
            var saleView = sale.Add<OutpostSaleEntryUI>().Unwired("_reference");
            sale.Add<OutpostSaleEntryArsenalWeaponModRewardView>().Set("_ui", ModRewardView(sale.transform));
            SaleEntryViews(sale.transform);
            sales.Add<OutpostSaleEntrySelector>().Pooled("_pooler", sale.Add<OutpostSaleEntrySelectorItem>()
                .Set("_label", sale.transform.GetComponentInChildren<TMP_Text>(true)).Set("_view", saleView), sales.transform);
            sell.Set("_selectedCharacter", shopCharacter).Set("_buyConfirmButton", Button("Sell", t));
            var sold = new List<TransitionView> { Transition<ShopPerformSell>("ShopPerformSell").Set("_rebuyEntries", mods), loadSales, recompute };
            Branch(sell, outpost, sold);
            // A mod's context set to sell (a weapon's mod view's sell button) sells its sale entry picked, as Sell does.
            Node("SellMod", t).Add<ShopSellWeaponModActivator>().Set("_target", outpost).Set("_transitions", sold);
            Activator<LButtonStateActivator>(Button("Back", t), outpost);
            Activator<LButtonStateActivator>(Button("Sell", o), sell);
            ShopMods(shop, sell, outpost, shopCharacter);

            // Margaret's medal: two upgrades offered for 100 coins (by difficulty); Validate pays and applies the one picked.
            var margaret = AddState<OutpostMedalRewardController>("MargaretMedal");
            var offersMade = AddState<ScreenState>("MargaretOffers").Set("_passThrough", true);
            Activator<LButtonStateActivator>(Button("Margaret", o), offersMade, new[] { Transition<InitMargaretMedalRewardTransition>("InitMargaretMedal")
                .Set("_rewardCount", new IntValueRef(2)) });
            Branch(offersMade, margaret, conditions: new FsmCondition[] { Shared<OutpostHasMedalRewardCondition>() });
            Branch(offersMade, outpost);
            Transform ma = margaret.transform;
            Text("Title", ma, "Margaret's medal");
            Coins(ma);
            MedalChoices(ma, "Choices");
            var cost = Asset<IntValue>("MargaretMedalCost");
            margaret.Set("_referenceCost", new IntValueRef(100)).Set("_cost", new IntValueRef(0).Set("_value", cost))
                .Set("_validateButton", Button("Validate", ma)).Set("_hasEnoughCoins", Flag(Text("Affordable", ma, "You have the coins")))
                .Set("_owner", Asset<CharacterReference>("MargaretMedalOwner"));
            RerollView(ma, c.MargaretReroll);
            Branch(margaret, outpost, new[] { Transition<ApplyOutpostMedalRewardTransition>("ApplyMargaretMedal").Set("_costCoin", cost), saveRun });
            Activator<LButtonStateActivator>(Button("Back", ma), outpost);

            // Leaving: the boss's node no longer opens the outpost, the run is saved, then on as after the boss's radio: the next region's map, or the way won.
            Activator<LButtonStateActivator>(Button("Continue", o), AfterRadio,
                new TransitionView[] { Transition<ApplyOutpostTransition>("ApplyOutpost").Set("_selectedCharacter", unit) });
            return outpost;
        }

        /// <summary>
        /// Job 18: the weapons in the shop: the party member picked (`Party`), its slots and the inventory, each slot with `BuyHere` (the
        /// weapon offer picked goes there: an empty inventory place, or the slot of the weapon the offer is for), `Rebuy` and
        /// `SellHere` (its weapon sold, then offered back). Returns the purchase's transitions: a weapon bought placed, then <paramref name="buy"/>.
        /// </summary>
        private List<TransitionView> ShopWeapons(Transform s, StateController shop, StateController bought, OutpostEntryReference picked, CharacterReference character,
            OutpostEntryList weapons, OutpostEntryList mods, TransitionView buy)
        {
            Shared<WeaponDataContextReference>(); // the weapon views' own, made first as the shared one
            var slotPicked = Asset<WeaponDataContextReference>("ShopSlot");
            var purchase = new List<TransitionView> { Transition<ShopWeaponTransition>("ShopPlaceWeapon").Set("_step", ShopWeaponTransition.EStep.Place)
                .Set("_selectedEntry", picked).Set("_slot", slotPicked).Set("_maxAmmo", Content.MaxAmmo), buy };
            var sell = Node("SellWeapon", s).Add<StateActivator>().Set("_target", shop).Set("_transitions", new List<TransitionView> { Transition<ShopWeaponTransition>("ShopSellWeapon")
                .Set("_step", ShopWeaponTransition.EStep.Sell).Set("_entries", weapons).Set("_modEntries", mods).Set("_selectedEntry", picked).Set("_slot", slotPicked) });
            var buyOnSlot = Node("BuyOnSlot", s).Add<StateActivator>().Set("_target", bought).Set("_transitions", purchase);
            WeaponDataView Slot()
            {
                WeaponDataView slot = WeaponView().Unwired("_reference");
                Transform t = slot.transform;
                LButton buyHere = Button("BuyHere", t), sellHere = Button("SellHere", t);
                t.gameObject.Add<OutpostWeaponBuyOnSlotView>().Set("_selectedEntry", picked).Set("_recipient", slotPicked).Set("_target", Flag(buyHere))
                    .Set("_button", buyHere).Set("_activator", buyOnSlot);
                t.gameObject.Add<OutpostWeaponRebuyOnSlotView>().Set("_recipient", slotPicked).Set("_button", Button("Rebuy", t)).Set("_activator", buyOnSlot)
                    .Set("_clickCondition", Node("OfferPicked", t).Add<StateCondition>().Set("_conditions", new List<FsmCondition> { Asset<ReferenceSetCondition>("ShopOfferPicked").Set("_reference", picked) }));
                t.gameObject.Add<OutpostWeaponSellView>().Set("_toSell", slotPicked).Set("_target", Flag(sellHere)).Set("_button", sellHere).Set("_activator", sell);
                return slot;
            }
            CharacterList(s, "Party", _partyCharacters, character);
            Weapons(Node("Character", s).Add<CharacterSheetUI>().Set("_reference", character).transform, Slot());
            Inventory(s, Slot());
            return purchase;
        }

        /// <summary>Job 18: a mod for sale's views: its selling price, `(sold)`, and `Choose` that picks it (`(picked)`).</summary>
        private static void SaleEntryViews(Transform e)
        {
            e.gameObject.Add<OutpostSaleEntryPriceView>().Set("_price", Count(e, "Price", "sells for {0}")).Set("_purchased", Flag(Text("Sold", e, "(sold)")));
            LButton choose = Button("Choose", e);
            e.gameObject.Add<OutpostSaleEntrySelectorView>().Set("_button", choose).Set("_deselectOnReClick", true)
                .Set("_isSelected", Flag(Text("Picked", e, "(picked)")));
        }

        /// <summary>
        /// Job 18: a shop offer's views: whether it is still valid; its strategic asset (the uses the party holds); its reward and the
        /// reward's price; its weapon (the weapon for sale, or the one its mod goes on), the weapon's price and its data for the character picked.
        /// </summary>
        private void OutpostEntryViews(Transform e, CharacterReference character)
        {
            e.gameObject.Add<OutpostEntryIsValidView>().Set("_target", Flag(Text("Valid", e, "(valid)")));
            Transform asset = Node("Asset", e).Add<SpecialActionProxyUI>().transform;
            asset.gameObject.Add<StrategicAssetUsesLeftView>().Set("_uses", Count(asset, "Held", "the party holds {0} use(s)"));
            e.gameObject.Add<OutpostEntryStrategicAssetView>().Set("_view", asset.GetComponent<SpecialActionProxyUI>()).Set("_anyAsset", Flag(asset));
            var reward = Node("Reward", e).Add<MissionRewardUiView>().Unwired("_reference");
            reward.gameObject.Add<MissionRewardNameView>().Set("_text", Text("Name", reward.transform));
            reward.gameObject.Add<OutpostRewardPriceView>().Set("_purchaseMode", EOutpostPurchaseMode.Purchase)
                .Set("_price", Count(reward.transform, "Price", "the reward's price: {0}"));
            e.gameObject.Add<OutpostEntryMissionRewardView>().Set("_view", reward).Set("_anyMissionReward", Flag(reward));
            var sheet = Node("Weapon", e).Add<WeaponSheetView>().Unwired("_reference");
            sheet.gameObject.Add<WeaponPriceView>().Set("_purchaseMode", EOutpostPurchaseMode.Purchase).Set("_price", Count(sheet.transform, "Price", "{0:'the weapon price: '0;;''}"));
            e.gameObject.Add<OutpostEntryWeaponSheetView>().Set("_sheetView", sheet);
            e.gameObject.Add<OutpostEntryWeaponDataView>().Set("_startingAmmo", Content.MaxAmmo).Set("_selectedCharacter", character)
                .Set("_dataView", WeaponView(Node("Data", e)).Unwired("_reference"));
        }

        /// <summary>
        /// The outpost's blank placeholder (its art in the game): each character, a button named after it, pressable when in the party,
        /// idling there (its animation table by its name); the placeholder's audio plays the sounds of their animations.
        /// </summary>
        private void OutpostPlaceholder(CharacterReference unit)
        {
            GameObject placeholder = Prefab("OutpostPlaceholder");
            placeholder.Add<OutpostAudio>().Set("_events", Content.OutpostSounds); // the characters' sounds, by their animations
            foreach (CharacterSheet sheet in Assets.Characters.GetValue)
            {
                LButton button = Button(sheet.name, placeholder.transform);
                button.gameObject.Add<OutpostCharacter>().Set("_sheet", sheet).Set("_selectedCharacter", unit).Set("_button", button)
                    .Set("_animPlayer", button.gameObject.Add<CharacterAnimPlayer>()).Set("_animTablePrefix", sheet.name + "Outpost")
                    .Set("_idle", System.Activator.CreateInstance(typeof(OutpostCharacter).GetNestedType("Anim", BindingFlags.NonPublic)).Set("anim", "Idle"));
            }
            PartyCards(placeholder.transform);
            Addressables.Prefabs[placeholder.name] = placeholder;
            Shared<OutpostManager>().Set("_placeholderRef", new AssetReferenceGameObject().Set("m_AssetGUID", placeholder.name));
        }

        /// <summary>Job 17: a reroll's uses left (Use rerolls the offers) and the credits one more use costs (Buy).</summary>
        private void RerollView(Transform parent, Reroll reroll)
        {
            var reference = Asset<RerollReference>(reroll.name + "Reroll");
            var init = Root.GetComponentsInChildren<InitRerollReferences>(true).FirstOrDefault() ?? Node("Rerolls", Root.transform).Add<InitRerollReferences>();
            Type type = typeof(InitRerollReferences).GetNestedType("Entry", BindingFlags.NonPublic);
            Array entries = (Array)init.Get("_entries") ?? Array.CreateInstance(type, 0), grown = Array.CreateInstance(type, entries.Length + 1);
            entries.CopyTo(grown, 0);
            grown.SetValue(System.Activator.CreateInstance(type).Set("reroll", reroll).Set("reference", reference), entries.Length);
            init.Set("_entries", grown);
            Transform r = Node("Reroll", parent).Add<RerollUI>().Set("_reference", reference).transform;
            IntTarget usesLeft = Count(r, "UsesLeft", reroll.name + "'s rerolls left: {0}");
            usesLeft.SetValue(0);
            LButton use = Button("Use", r), buy = Button("Buy", r);
            r.gameObject.Add<RerollUsesLeftView>().Set("_usesLeft", usesLeft).Set("_hasUsesLeft", Flag(use)).Set("_button", use);
            r.gameObject.Add<RerollPriceView>().Set("_price", Count(r, "Price", "one more for {0} credits"))
                .Set("_maxLevel", Flag(Text("MaxUses", r, "(no more to buy)"))).Set("_canBuy", Flag(buy)).Set("_button", buy);
            r.gameObject.Add<RerollMaxUsesView>().Set("_maxUses", Count(r, "MaxUsesCount", "at most {0} a run"));
        }

        /// <summary>The medal's preview: the character, its level now and next, the abilities of its next level, the medals left.</summary>
        private TransitionView PreviewMedal(Transform parent, CharacterReference unit)
        {
            Text("Title", parent, "Medal for");
            Transform c = Node("Character", parent).Add<CharacterSheetUI>().Set("_reference", unit).transform;
            CharacterName(Node("Name", c));
            Node("Medals", c).Add<CharacterSheetMedalsView>().Set("_medalCount", Count(c, "Medals", "Medals given: {0}"))
                .Set("_maxMedalCount", Count(c, "MaxMedals", "(at most {0})"));
            var next = Prefab("NextAbility").Add<AbilityUI>().Unwired("_reference");
            AbilityText(next.transform, "next level offers {0}");
            return Transition<SetupMedalPreviewTransition>("SetupMedalPreview").Set("_selectedUnit", unit)
                .Set("_from", Count(parent, "From", "Level {0}")).Set("_to", Count(parent, "To", "-> level {0}"))
                .Set("_medalsCount", Count(parent, "MedalsLeft", "Medals left: {0}")).Pooled("_pooler", next, Node("NextAbilities", parent).transform);
        }
    }
}
