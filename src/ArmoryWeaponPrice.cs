/*
 * Shows a weapon's armory price as a credit-only price, or an empty default price when there is no
 * sheet.
 */
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class ArmoryWeaponPrice : WeaponSheetUiElement
    {
        [SerializeField]
        ArmoryPriceTable _armoryPrice;
        [SerializeField]
        CharacterPriceView _priceView;
        
        
        protected override void SetUp(WeaponSheet sheet) {
            if(sheet.IsNull()){
                _priceView.Price = default(CharacterMacroPrice);
                return;
            }

            if(!_armoryPrice.TryGetWeaponPrice(sheet, out int price)) {
                // A weapon missing from the armory table shows a price of 0, not the empty default
                // price.
                price = 0;
            }

            _priceView.Price = new CharacterMacroPrice {Credit = price};
        }
    }
}
