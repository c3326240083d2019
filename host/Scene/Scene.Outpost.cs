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
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap;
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

        private StateController BuildOutpost(StateController map, TransitionView saveRun)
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
                mods = Asset<OutpostEntryList>("OutpostMods");
            var init = Transition<InitOutpostTransition>("InitOutpost").Set("_outpostRoot", new TransformValueRef(o)).Set("_selectedCharacter", unit)
                .Set("_team", _partyCharacters).Set("_rewards", new[] { c.AmmoCrate }).Set("_assetEntries", assets).Set("_rewardEntries", rewards)
                .Set("_modEntries", mods);
            var loadSales = Transition<LoadOutpostSaleEntriesTransition>("LoadOutpostSaleEntries");
            var recompute = Transition<ShopRecomputeModsTransition>("ShopRecomputeMods").Set("_modEntries", mods);
            var rerolls = Asset<RerollList>("Rerolls");
            foreach (Reroll reroll in new[] { c.RumiReroll, c.MargaretReroll, c.ArsenalReroll }) rerolls.Add(reroll);
            _enterOutpost = new TransitionView[] { init, loadSales, Transition<UpdateRerollsTransition>("UpdateRerolls").Set("_rerolls", rerolls) };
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
            foreach ((string name, OutpostEntryList list) in new[] { ("Assets", assets), ("Rewards", rewards), ("Mods", mods) })
            {
                GameObject offers = Node(name, s), entry = Entry();
                var view = entry.Add<OutpostEntryUI>().Unwired("_reference");
                entry.Add<OutpostEntryPriceView>().Set("_purchased", Flag(Text("Bought", entry.transform, "(bought)")));
                ArsenalModRewardUI mod = ModRewardView(entry.transform);
                entry.Add<OutpostEntryModRewardView>().Set("_view", mod).Set("_anyModReward", Flag(mod));
                var item = entry.Add<OutpostEntrySelectorItem>().Set("_label", entry.transform.GetComponentInChildren<TMP_Text>(true)).Set("_view", view);
                offers.Add<OutpostEntrySelector>().Set("_entries", list).Set("_selected", picked).Pooled("_pooler", item, offers.transform);
            }
            var shopCharacter = Asset<CharacterReference>("ShopCharacter");
            var shopReward = Asset<MissionRewardReference>("ShopReward");
            shop.Set("_selectedCharacter", shopCharacter).Set("_selectableEntries", new List<OutpostEntryList> { assets, rewards, mods })
                .Set("_missionRewardReference", shopReward).Set("_buyConfirmButton", Button("Confirm", s));
            RerollView(s, c.RumiReroll);
            Activator<LButtonStateActivator>(Button("Back", s), outpost);
            Activator<LButtonStateActivator>(Button("Shop", o), shop);
            Node("OutpostAdmin", s).Add<OutpostAdminInterface>().Set("_initTransition", init);
            Branch(shop, bought, new TransitionView[] { Transition<ShopPerformBuy>("ShopPerformBuy").Set("_entries", mods) });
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
            sales.Add<OutpostSaleEntrySelector>().Pooled("_pooler", sale.Add<OutpostSaleEntrySelectorItem>()
                .Set("_label", sale.transform.GetComponentInChildren<TMP_Text>(true)).Set("_view", saleView), sales.transform);
            sell.Set("_selectedCharacter", shopCharacter).Set("_buyConfirmButton", Button("Sell", t));
            Branch(sell, outpost, new TransitionView[] { Transition<ShopPerformSell>("ShopPerformSell").Set("_rebuyEntries", mods), loadSales, recompute });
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

            // Leaving: the boss's node no longer opens the outpost, the run is saved, then the next region's map.
            Activator<LButtonStateActivator>(Button("Continue", o), map,
                new TransitionView[] { Transition<ApplyOutpostTransition>("ApplyOutpost").Set("_selectedCharacter", unit) }.Concat(_enterMap));
            return outpost;
        }

        /// <summary>The outpost's blank placeholder (its art in the game): each character, a button named after it, pressable when in the party.</summary>
        private void OutpostPlaceholder(CharacterReference unit)
        {
            GameObject placeholder = Prefab("OutpostPlaceholder");
            foreach (CharacterSheet sheet in Assets.Characters.GetValue)
            {
                LButton button = Button(sheet.name, placeholder.transform);
                button.gameObject.Add<OutpostCharacter>().Set("_sheet", sheet).Set("_selectedCharacter", unit).Set("_button", button)
                    .Set("_animPlayer", button.gameObject.Add<CharacterAnimPlayer>());
            }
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
