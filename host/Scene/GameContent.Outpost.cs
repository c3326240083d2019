using System;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.Audio;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.Outpost;
using Rentetor.ValleLia.PlayerRun.Rerolls;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using UnityEngine;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 18 and 17: the outpost's prices (the strategic assets, the ammo crate, the weapons, the mods bought and sold), dearer at the
    /// harder difficulties; the rerolls of the shop (Rumi), Margaret's medals and the mod reward, with the credits each
    /// further use costs.
    /// </summary>
    internal partial class GameContent
    {
        public Reroll RumiReroll, MargaretReroll, ArsenalReroll;
        public readonly List<WeaponSheet> OutpostWeapons = new List<WeaponSheet>();
        public readonly AudioEventList OutpostSounds = Asset<AudioEventList>("OutpostSounds");

        private void Outpost()
        {
            // Hard prices are half as dear again, Insane ones twice as dear.
            var difficulties = AllDifficulties.GetValue;
            Shared<PricesDifficultyTable>().Get<List<PricesDifficultyTable.Settings>>("_settings").AddRange(new[]
            {
                new PricesDifficultyTable.Settings { difficulty = difficulties[1], multiplier = 1.5f },
                new PricesDifficultyTable.Settings { difficulty = difficulties[2], multiplier = 2f },
            });

            // A strategic asset costs 100 to 150 coins; the ammo crate 60; a mod 120 to 180, or 50 sold; a weapon its price, or half sold.
            foreach (SpecialActionProxy asset in AllStrategicAssets.GetValue)
                AddEntry(Shared<SpecialActionPriceTable>(), "_entries", asset, new SPriceRange(new Vector2Int(100, 150)));
            // The shop's weapon, the Laser Gun: 80 coins, sold back for half.
            var weapons = Shared<WeaponsTable>().Get<List<WeaponSheet>>("_weapons");
            OutpostWeapons.Add(weapons.Find(w => w.name == "Laser Gun"));
            Array Prices(string type, params (string, object)[][] entries)
            {
                Array prices = Array.CreateInstance(typeof(OutpostItemPricesTable).GetNestedType(type, System.Reflection.BindingFlags.NonPublic), entries.Length);
                for (int i = 0; i < entries.Length; i++) prices.SetValue(Entry(type, typeof(OutpostItemPricesTable), entries[i]), i);
                return prices;
            }
            var weaponPrices = new Dictionary<string, int> { ["Handgun"] = 20, ["Magnum"] = 40, ["Shotgun"] = 60, ["Heavy Machine Gun"] = 70,
                ["Flame Shot"] = 70, ["Laser Gun"] = 80, ["Rocket Launcher"] = 90, ["Enemy Chaser"] = 100 };
            Shared<OutpostItemPricesTable>().Set("_rewardPrices", Prices("RewardPrice", new (string, object)[] { ("reward", AmmoCrate), ("price", 60) }))
                .Set("_weaponPrices", Prices("WeaponPrice", weapons.Select(w => new (string, object)[] { ("id", w.UniqueId), ("price", weaponPrices[w.name]) }).ToArray()));
            var modPrices = Shared<WeaponModPricesTable>().Get<List<WeaponModPricesTable.Entry>>("_entries");
            foreach (WeaponModSheet mod in Shared<WeaponModsTable>().Get<List<WeaponModSheet>>("_mods"))
                modPrices.Add(new WeaponModPricesTable.Entry { mod = mod, buyingPrice = new Vector2Int(120, 180), sellingPrice = 50 });

            // The outpost's sounds: Marco's idle there, found by its animation table's name and the animation's.
            var marcoOutpost = ScriptableObject.CreateInstance<CharacterAnimationsTable>();
            marcoOutpost.name = "MarcoOutpostCharacterAnimationsTable";
            marcoOutpost.Set("_animations", new List<MsAnimation> { new MsAnimation { id = "Idle", orientations = { new OrientedMsAnimation { orientation = "Front", frameCount = 8 } } } });
            UnityEngine.AddressableAssets.Addressables.Assets["MarcoOutpost"] = marcoOutpost;
            OutpostSounds.Add(Asset<AudioEvent>("MarcoOutpostIdle"));

            // Each reroll: no use until bought with credits (100, then 200 for Rumi's second).
            Reroll Reroll(string name, RerollImplementation implementation, params int[] credits)
            {
                var prices = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(typeof(Reroll).GetNestedType("SPrice", System.Reflection.BindingFlags.NonPublic)));
                foreach (int credit in credits) prices.Add(Entry("SPrice", typeof(Reroll), ("price", credit)));
                return Asset<Reroll>(name).Set("_implementation", implementation).Set("_prices", prices);
            }
            RumiReroll = Reroll("Rumi", Asset<RerollRumi>("RerollRumi"), 100, 200);
            MargaretReroll = Reroll("Margaret", Asset<RerollMargaret>("RerollMargaret").Set("_rewardsCount", 2)
                .Set("_fillMedal", new List<FillMedalRewardsEntries> { Shared<FillMedalRewardsEntries>() }), 100);
            ArsenalReroll = Reroll("Arsenal", Asset<RerollArsenal>("RerollArsenal")
                .Set("_fillMod", new List<FillArsenalModEntries> { Shared<FillArsenalModEntries>() }), 100);
        }
    }
}
