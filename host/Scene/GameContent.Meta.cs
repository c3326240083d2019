using System;
using System.Collections.Generic;
using System.Reflection;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.Localization;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 19 and 20: what the meta progression sells. Fio can also be unlocked for 300 credits; a promotion costs 200
    /// credits, then 400; the kits' weapons and those of the arsenal are starters, but for the Enemy Chaser, for sale in the
    /// armory for 150 credits. The badges' detail is titled after the place.
    /// </summary>
    internal partial class GameContent
    {
        private void Meta(GameAssets assets)
        {
            var barracks = Shared<BarracksPriceTable>().Set("_prestigesPrices", new CharacterMacroPriceListValueRef(new List<CharacterMacroPrice>
                { new CharacterMacroPrice { Credit = 200 }, new CharacterMacroPrice { Credit = 400 } }));
            Type entryType = typeof(BarracksPriceTable).GetNestedType("CharacterBarracksPrice", BindingFlags.NonPublic);
            AddEntry(barracks, "_entries", assets.Characters.GetValue[3], Activator.CreateInstance(entryType, true).Set("_unlockCharacterPrice", new IntValueRef(300)));

            var weapons = Shared<WeaponsTable>().Get<List<WeaponSheet>>("_weapons");
            var starters = Asset<WeaponsTable>("StarterWeapons");
            starters.Get<List<WeaponSheet>>("_weapons").AddRange(weapons);
            WeaponSheet chaser = Weapon("Enemy Chaser", weapons[1].System, 40, 1);
            weapons.Add(chaser);
            Type priceType = typeof(ArmoryPriceTable).GetNestedType("WeaponArmoryPrice", BindingFlags.NonPublic);
            var forSale = Asset<WeaponsTable>("WeaponsForSale");
            forSale.Get<List<WeaponSheet>>("_weapons").Add(chaser);
            var armory = Shared<ArmoryPriceTable>().Set("_starterWeapons", starters).Set("_availableWeaponsInRun", forSale);
            AddEntry(armory, "_entries", chaser, Activator.CreateInstance(priceType, true).Set("_unlockWeaponPrice", new IntValueRef(150)));
            Shared<NotificationsContext>().Set("_barracksTitle", new LocalizedStringHandler("Menu", "To buy at the Barracks:"))
                .Set("_armoryTitle", new LocalizedStringHandler("Menu", "To buy at the Armory:"));
        }
    }
}
