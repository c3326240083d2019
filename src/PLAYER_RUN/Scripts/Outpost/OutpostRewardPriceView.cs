/*
 * Shows the outpost price of a mission reward, looked up in a prices table for the configured
 * purchase mode, both as an int target and as culture-formatted text.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostRewardPriceView : MissionRewardUiElement
    {
        [SerializeField]
        private OutpostItemPricesTable _pricesTable;
        [SerializeField]
        private EOutpostPurchaseMode _purchaseMode;
        [SerializeField]
        private RentetorText _text;
        [SerializeField]
        private IntTarget _price;

        protected override void SetUp(MissionReward instance)
        {
            // A null reward resets the price to 0 and clears the text instead of showing a
            // formatted zero.
            if (instance == null)
            {
                _price.SafeSetValue(0);
                _text.SafeSetText(null);
                return;
            }

            int price = _pricesTable.GetPrice(instance, _purchaseMode);
            _price.SafeSetValue(price);
            _text.SafeSetText(price.ToCulture());
        }
    }
}
