/*
 * Shows a weapon sheet's outpost price, looked up by the sheet's unique id for the configured
 * purchase mode, both as an int target and as culture-formatted text.
 */
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class WeaponPriceView : WeaponSheetUiElement
    {
        [SerializeField]
        private OutpostItemPricesTable _pricesTable;
        [SerializeField]
        private EOutpostPurchaseMode _purchaseMode;
        [SerializeField]
        private RentetorText _text;
        [SerializeField]
        private IntTarget _price;

        protected override void SetUp(WeaponSheet instance)
        {
            // Without a sheet the price reads 0 and the text is cleared instead of formatted.
            if (instance == null)
            {
                _price.SafeSetValue(0);
                _text.SafeSetText(null);
                return;
            }

            string uniqueId = instance.UniqueId;
            int price = _pricesTable.GetWeaponPrice(uniqueId, _purchaseMode);
            _price.SafeSetValue(price);
            _text.SafeSetText(price.ToCulture());
        }
    }
}
