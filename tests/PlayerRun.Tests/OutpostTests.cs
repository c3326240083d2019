/*
 * Checks the outpost reached after winning a region: its shop's asset, weapon and mod offers,
 * prices that grow with the difficulty, buying with coins, selling a mod or weapon back for half
 * its price and buying it back, the rerolls bought with credits, and when the outpost opens. Tests
 * drive a Session with commands and also reach into the scene, taking offer lists from private
 * OutpostEntryList fields of InitOutpostTransition and running other transitions by hand with
 * Foreach. Coins live in the shared Purse, credits in MacroData and mods in PartySaveData, so each
 * check compares these shared assets before and after a command.
 */
using System.Collections.Generic;
using System.Linq;
using PlayerRun.Host;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.Outpost;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.WeaponMods;
using Xunit;
using static Rentetor.Tools.Extensions.EnumeratorForeachExtensions;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 18 and 17: the outpost after a region's boss, its shop (prices, buying, selling, the mod offers rechecked) and rerolls.</summary>
    public class OutpostTests
    {
        private static T Shared<T>() where T : UnityEngine.ScriptableObject => Wiring.Shared<T>();

        private static PartySaveData Party => Shared<PartySaveData>();

        /// <summary>
        /// Searches inactive objects too and takes the first match, so a transition is found even
        /// while its screen is closed.
        /// </summary>
        private static T Scene<T>(Session player) where T : UnityEngine.Component => player.Host.Scene.Root.GetComponentsInChildren<T>(true).First();

        /// <summary>
        /// Reads one of the init transition's private lists by field name into a new list, so
        /// entries added later are not in it while the entries themselves stay shared.
        /// </summary>
        private static List<OutpostEntry> Offers(Session player, string list) => Scene<InitOutpostTransition>(player).Get<OutpostEntryList>(list).GetValue.ToList();

        /// <summary>
        /// The mods now on the weapon an offer targets, found through the owner's party index and
        /// the base weapon's slot.
        /// </summary>
        private static List<string> Mods(ArsenalModReward offer) => Party.GetWeaponData(Party.GetCharacterIndex(offer.Owner), offer.BaseWeaponData.slotId).mods;

        private static Session ToShop()
        {
            // Winning the region from the map opens the outpost, and Shop enters its shop.
            Session player = MissionTests.ToMap();
            player.Do("press Win Region", "press Shop");
            player.AssertState("Shop");
            return player;
        }

        [Fact]
        public void Job18_TheShopSellsWhatTheCoinsCoverAndBuysBackTheModsItSells()
        {
            Session player = ToShop();
            List<OutpostEntry> assets = Offers(player, "_assetEntries"), mods = Offers(player, "_modEntries");
            // Two asset entries priced 100 to 150 and three mod entries priced 120 to 180.
            Assert.Equal((2, 3), (assets.Count, mods.Count));
            Assert.All(assets, a => Assert.InRange(a.Price, 100, 150));
            Assert.All(mods, m => Assert.InRange(m.Price, 120, 180));
            Assert.Contains("  Ammo Crate\n60 Coins\n", player.Screen);

            OutpostEntry offer = mods[0];
            int coins = Shared<Purse>().Coins;
            player.Do("pick Mods 0");
            // Confirm stays disabled until the purse covers the price; +1000 adds coins.
            Assert.Equal("button Confirm can't be pressed now\n", player.Do("press Confirm"));
            player.Do("press +1000", "press Confirm");
            player.AssertState("Shop");
            // With 200 coins and a 150 coin mod, the purse ends at 200 + 1000 - 150 = 1050.
            Assert.Equal(coins + 1000 - offer.Price, Shared<Purse>().Coins);
            Assert.True(offer.Purchased);
            Assert.Contains(offer.ModReward.WeaponMod.name, Mods(offer.ModReward));

            // Selling pays 50 and takes the mod off its weapon; the shop then adds a buy-back
            // entry last, at the sale price of 50.
            player.Do("press Back", "press Sell", "pick Sales 0", "press Sell");
            player.AssertState("Outpost");
            Assert.Equal(coins + 1000 - offer.Price + 50, Shared<Purse>().Coins);
            Assert.DoesNotContain(offer.ModReward.WeaponMod.name, Mods(offer.ModReward));
            OutpostEntry rebuy = Offers(player, "_modEntries").Last();
            Assert.Equal((offer.ModReward.WeaponMod, 50, true), (rebuy.ModReward.WeaponMod, rebuy.Price, rebuy.CanPurchase));
        }

        [Fact]
        public void ModsBoughtSoldAndBoughtBackLogNoErrorAndEachSaleShowsItsModsName()
        {
            Session player = ToShop();
            List<OutpostEntry> mods = Offers(player, "_modEntries");
            // Buys the first two mod offers, then opens the sale screen, which lists each bought
            // mod at 50 coins.
            player.Do("press +1000", "pick Mods 0", "press Confirm", "pick Mods 1", "press Confirm", "press Back", "press Sell");
            Assert.True(mods[0].Purchased && mods[1].Purchased);
            foreach (OutpostEntry bought in mods.Take(2))
                Assert.Contains($"  [Entry(Clone)]\n  {bought.ModReward.WeaponMod.name}\n50 Coins\n", player.Screen);
            player.Do("pick Sales 0", "press Sell", "press Shop");
            OutpostEntry rebuy = Offers(player, "_modEntries").Last();
            // The buy-back entry comes after the original offers, so with three offers captured
            // earlier it sits at index 3.
            player.Do($"pick Mods {mods.Count}", "press Confirm");
            Assert.True(rebuy.Purchased);
            // Buying, selling and buying back must leave no error in the log.
            Assert.DoesNotContain("Error", System.IO.File.ReadAllText(System.IO.Path.Combine(player.Folder, "Player.log")));
        }

        [Fact]
        public void AnOfferOfALowerGradeThanTheOneBoughtForItsWeaponCantBeBought()
        {
            Session player = ToShop();
            List<OutpostEntry> mods = null;
            OutpostEntry Offer(string mod) => mods.FirstOrDefault(e => e.ModReward.WeaponMod.name == mod);
            // Rerolls seeds 0 to 99 and stops at the first whose offers put both Extended Mag
            // grades on the same weapon.
            foreach (int seed in Enumerable.Range(0, 100))
            {
                Scene<InitOutpostTransition>(player).ReRollShop(seed).Foreach();
                mods = Offers(player, "_modEntries");
                if (Offer("Extended Mag I")?.Weapon is { } weapon && Offer("Extended Mag II")?.Weapon == weapon) break;
            }
            OutpostEntry magI = Offer("Extended Mag I"), magII = Offer("Extended Mag II");
            // Buys grade II first, then picks grade I, whose Confirm is then disabled while the
            // weapon keeps only grade II.
            player.Do("press +1000", $"pick Mods {mods.IndexOf(magII)}", "press Confirm", $"pick Mods {mods.IndexOf(magI)}");
            Assert.Equal("button Confirm can't be pressed now\n", player.Do("press Confirm"));
            Assert.False(magI.CanPurchase);
            Assert.Equal(new List<string> { "Extended Mag II" }, Mods(magII.ModReward));
        }

        [Fact]
        public void AModSoldFromItsTileIsBoughtBackThroughThePickedOffer()
        {
            Session player = ToShop();
            OutpostEntry offer = Offers(player, "_modEntries")[0];
            player.Do("press +1000", "pick Mods 0", "press Confirm");
            // Light Trigger goes on the character's other slot, so each weapon has one mod to
            // sell.
            Party.AddWeaponMod(offer.ModReward.Owner, offer.ModReward.BaseWeaponData.slotId == "Primary" ? "special" : "Primary",
                Shared<WeaponModsTable>().TryGetWeaponMod("Light Trigger", out var trigger) ? trigger : null);
            // The sale list is reloaded so that it holds the mod added by hand.
            Scene<LoadOutpostSaleEntriesTransition>(player).Run().Foreach();
            player.Do("press Back", "press Sell");
            Assert.Contains("  sells for 50\n  [SellMod]\n  (picked to sell)\n", player.Screen);
            // The last SellMod button is expected to sell the special slot's mod, while the
            // Primary one is kept.
            string kept = Party.GetWeaponData(0, "Primary").mods[0], sold = Party.GetWeaponData(0, "special").mods[0];
            int coins = Shared<Purse>().Coins;
            // The second mod's Sell, while the first one's sale is picked: its own sale entry is picked, then sold.
            player.Host.Scene.Root.GetComponentsInChildren<UnityEngine.UI.Button>(false).Last(b => b.name == "SellMod").onClick.Invoke();
            player.Do("wait 1");
            player.AssertState("Outpost");
            Assert.Equal((coins + 50, kept, 0), (Shared<Purse>().Coins, Party.GetWeaponData(0, "Primary").mods[0], Party.GetWeaponData(0, "special").mods.Count));

            // The buy-back entry is last; buying it costs the 50 the sale paid, so coins go back
            // to their amount before the sale and the mod returns to the special slot.
            player.Do("press Shop", $"pick Mods {Offers(player, "_modEntries").Count - 1}", "press Confirm");
            Assert.Equal(coins, Shared<Purse>().Coins);
            Assert.Equal(new List<string> { sold }, Party.GetWeaponData(0, "special").mods);
        }

        [Fact]
        public void Job18_TheOutpostPlaysItsSoundsAndItsShopsWeaponPricedByTheDifficultyIsBoughtOntoAnInventoryPlaceAndSoldBackForHalfAndBoughtBackIntoItsSlot()
        {
            Session player = MissionTests.ToMap();
            Assert.Contains("MarcoOutpostIdle", player.Do("press Win Region").Split('\n').First(l => l.StartsWith("  sounds: "))); // with an earlier test's, the stand-in's events outliving it
            player.Do("press Shop");
            // At the default difficulty the Laser Gun costs 80.
            Assert.Contains("  Laser Gun\n80 Coins\n  (valid)\n  the weapon price: 80\n  Laser Gun\n  100/100\n", player.Screen);
            var prices = Shared<OutpostItemPricesTable>();
            // At difficulty index 2 it buys for 160 and sells for 80; index 0 is set back so the
            // rest of the test pays 80.
            Shared<DifficultySettingReference>().SetObject(player.Host.Scene.Content.AllDifficulties.GetValue[2]);
            Assert.Equal((160, 80), (prices.GetWeaponPrice("Laser Gun", EOutpostPurchaseMode.Purchase), prices.GetWeaponPrice("Laser Gun", EOutpostPurchaseMode.Sell)));
            Shared<DifficultySettingReference>().SetObject(player.Host.Scene.Content.AllDifficulties.GetValue[0]);

            player.Do("press +1000", "pick WeaponOffers 0", "pick Party 0");
            int coins = Shared<Purse>().Coins;
            // The member's weapon list has no BuyHere place for it, only the inventory does.
            Assert.Equal("list Weapons has 0 entries with a button BuyHere\n", player.Do("pick Weapons 0 BuyHere"));
            player.Do("pick Inventory 0 BuyHere");
            // Buying takes 80 coins and puts a Laser Gun with 100 ammo in inventory place 0.
            Assert.Equal((coins - 80, "Laser Gun", 100), (Shared<Purse>().Coins, Shared<Inventory>().GetWeapon(0), Shared<Inventory>().GetWeaponData(0).ammo));
            Assert.Contains("80 Coins\n  (bought)\n", player.Screen);

            // Selling back pays half, 40, leaving coins 80 - 40 = 40 below the start and the offer
            // back at 40.
            player.Do("pick Inventory 0 SellHere");
            Assert.Equal((coins - 40, 0), (Shared<Purse>().Coins, Shared<Inventory>().WeaponsCount));
            Assert.Contains("  Laser Gun\n40 Coins\n  (valid)\n", player.Screen);

            // A kit's weapon sells for half its own price too (the Heavy Machine Gun's 70), and is offered back at that; the member's other weapon stays on its panel.
            int modOffer = Offers(player, "_modEntries").FindIndex(o => o.ModReward.WeaponSheet.name == "Heavy Machine Gun");
            Assert.NotEqual(-1, modOffer);
            player.Do($"pick Mods {modOffer}", "pick Party 0", "pick Weapons 1 SellHere");
            // Half of 70 is 35, so coins move from start - 40 to start - 5.
            Assert.Equal(coins - 40 + 35, Shared<Purse>().Coins);
            Assert.Contains("  Heavy Machine Gun\n35 Coins\n  (valid)\n", player.Screen);
            Assert.Contains("  Handgun\n  ∞\n  [SellHere]\n", player.Screen);
            // Its mod offers are withdrawn with it, the one picked let go: a mod bought afterwards leads back to the shop.
            Assert.DoesNotContain(Offers(player, "_modEntries"), o => o.ModReward.WeaponSheet.name == "Heavy Machine Gun");
            // With the picked offer withdrawn, Confirm is disabled until another mod is picked.
            Assert.Equal("button Confirm can't be pressed now\n", player.Do("press Confirm"));
            player.Do("pick Mods 0", "press Confirm");
            player.AssertState("Shop");

            // Bought back into its emptied slot, it stays on the panel as the shop reopens.
            player.Do("pick WeaponOffers 2", "pick Weapons 1 Rebuy", "press Back", "press Shop");
            // Rebuying the Heavy Machine Gun puts it back in the emptied special slot with its
            // full 200 ammo.
            Assert.Equal(("Heavy Machine Gun", 200), (Party.GetWeaponData(0, "special").id, Party.GetWeaponData(0, "special").ammo));
            Assert.Contains("  Heavy Machine Gun\n  200/200\n  [SellHere]\n", player.Screen);
        }

        [Fact]
        public void Job17_RerollUsesBoughtWithCreditsRedrawTheShopAndComeBackEachRun()
        {
            Session player = ToShop();
            // 300 credits pay for one reroll; the balance is 0 afterwards, as checked below.
            Shared<MacroData>().AddCredits(300);
            // Use is not on screen before a reroll is bought.
            Assert.Equal("no button Use on screen\n", player.Do("press Use"));
            List<OutpostEntry> before = Offers(player, "_assetEntries").Concat(Offers(player, "_modEntries")).ToList();
            player.Do("press Buy");
            // One bought reroll is left to use, and at most one can be bought per run.
            Assert.Contains("Rumi's rerolls left: 1\n", player.Screen);
            Assert.Contains("at most 1 a run\n", player.Screen);
            player.Do("press Use");
            Assert.Contains("Rumi's rerolls left: 0\n", player.Screen);
            // Using it redraws the offers, compared by display name.
            Assert.NotEqual(before.Select(e => e.DisplayName), Offers(player, "_assetEntries").Concat(Offers(player, "_modEntries")).Select(e => e.DisplayName));
            player.Do("press Buy");
            Assert.Contains("(no more to buy)", player.Screen);
            Assert.Equal(0, Shared<MacroData>().Credits);

            // After Erase, a new run's shop shows 2 rerolls left.
            player.Do("press Back", "press Continue", "press Back", "press NewGame", "press Erase");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            player.Do("pick Ways 0", "press Go", "press Win Region", "press Shop");
            Assert.Contains("Rumi's rerolls left: 2\n", player.Screen);
        }

        [Fact]
        public void PricesGrowWithTheDifficultyAndAnUpgradeCostsLessByWhatItsLowerGradeSellsFor()
        {
            Session player = ToShop();
            // The first two entries of the table's private _mods list serve as the lower and the
            // higher grade.
            WeaponModSheet magI = Shared<WeaponModsTable>().Get<List<WeaponModSheet>>("_mods")[0], magII = Shared<WeaponModsTable>().Get<List<WeaponModSheet>>("_mods")[1];
            var prices = Shared<WeaponModPricesTable>();
            // At difficulty index 1 the mod buys for 180 to 270, the first strategic asset for 150
            // to 225 and the ammo crate for 90; each range's top is 1.5 times its bottom.
            Shared<DifficultySettingReference>().SetObject(player.Host.Scene.Content.AllDifficulties.GetValue[1]);
            Assert.True(prices.TryGetBuyingPrice(magI, null, out var range));
            Assert.Equal((180, 270), (range.x, range.y));
            Assert.True(Shared<SpecialActionPriceTable>().TryGetValue(player.Host.Scene.Content.AllStrategicAssets.GetValue[0], out range));
            Assert.Equal((150, 225), (range.x, range.y));
            Assert.Equal(90, Shared<OutpostItemPricesTable>().GetPrice(player.Host.Scene.Content.AmmoCrate, EOutpostPurchaseMode.Purchase));

            ArsenalModReward offer = Offers(player, "_modEntries")[0].ModReward;
            var upgrade = new ArsenalModReward(offer.Owner, offer.WeaponSheet, magI, magII, offer.BaseWeaponData, offer.ModdedWeaponData, true);
            // An upgrade costs less by what its lower grade sells for: 150 becomes 100, so the
            // lower grade sells for 50.
            Assert.True(ShopRecomputeModsTransition.TryGetSoldPrice(prices, upgrade, 150, out int sold));
            Assert.Equal(100, sold);
            // With no lower grade there is nothing to take off: it returns false and the price
            // stays 150.
            Assert.False(ShopRecomputeModsTransition.TryGetSoldPrice(prices, new ArsenalModReward(offer.Owner, offer.WeaponSheet, null, magII,
                offer.BaseWeaponData, offer.ModdedWeaponData, false), 150, out sold));
            Assert.Equal(150, sold);
        }

        [Fact]
        public void TheOutpostOpensAfterABossUnlessItWasLeftAndAModOfferForAWeaponFilledMeanwhileIsNoLongerForSale()
        {
            Session player = ToShop();
            var open = Shared<OpenOutpostCondition>();
            // The open condition holds while the outpost follows the boss.
            Assert.True(open.IsValid());

            // The offer's weapon filled meanwhile with a mod of each other chain: the offer no longer fits.
            ArsenalModReward offer = Offers(player, "_modEntries")[0].ModReward;
            // A chain is named by the first word of its mods' names, so "Hollow Points II" is in
            // chain "Hollow".
            string Chain(WeaponModSheet mod) => mod.name.Split(' ')[0];
            // Puts the first mod of every other chain on the offer's weapon, filling it.
            foreach (var chain in Shared<WeaponModsTable>().Get<List<WeaponModSheet>>("_mods").Where(m => Chain(m) != Chain(offer.WeaponMod)).GroupBy(Chain))
                Party.AddWeaponMod(offer.Owner, offer.BaseWeaponData.slotId, chain.First());
            // Rerunning the recompute transition makes the offer no longer purchasable.
            Scene<ShopRecomputeModsTransition>(player).Run().Foreach();
            Assert.False(Offers(player, "_modEntries")[0].CanPurchase);

            // Leaving for the map makes the open condition false.
            player.Do("press Back", "press Continue");
            player.AssertState("StrategicMap");
            Assert.False(open.IsValid());
        }
    }
}
