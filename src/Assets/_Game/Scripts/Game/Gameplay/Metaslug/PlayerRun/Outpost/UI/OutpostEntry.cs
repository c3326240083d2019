/*
 * Outpost shop entry that wraps a mission reward, weapon mod or special action together with a
 * base price, a current price, a purchased flag and a validity flag. Each mutator updates its
 * field and then invokes the registered update callbacks so that views can refresh. CanPurchase is
 * true only for an entry that is valid and not yet purchased.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools.Extensions;
using System;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.Weapons;
using UnityEngine;
using Rentetor.ValleLia.TacticMap;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class OutpostEntry : ISelectable
    {
        private Action _callback;

        public WeaponSheet Weapon { get; private set; }
        public ArsenalModReward ModReward { get; private set; }
        public MissionReward Reward { get; private set; }
        public SpecialActionProxy Asset { get; private set; }
        public int BasePrice { get; private set; }
        public int Price { get; private set; }
        public bool Purchased { get; private set; }
        public bool IsValid { get; private set; }
        public bool CanPurchase => !Purchased && IsValid;

        /// <summary>
        /// Shared constructor: the price sets both BasePrice and Price, and the entry starts
        /// unpurchased and valid.
        /// </summary>
        private OutpostEntry(int price)
        {
            Weapon = null;
            ModReward = null;
            Reward = null;
            BasePrice = price;
            Price = price;
            Purchased = false;
            IsValid = true;
        }

        internal OutpostEntry(MissionReward reward, int price) : this(price)
        {
            Reward = reward;
        }

        internal OutpostEntry(ArsenalModReward arsenalMod, int price) : this (price)
        {
            // A mod entry also exposes the mod's weapon, so DisplayName lists both names.
            Weapon = arsenalMod.WeaponSheet;
            ModReward = arsenalMod;
        }

        internal OutpostEntry(SpecialActionProxy asset, int price) : this(price)
        {
            Asset = asset;
        }

        internal void ResetPurchased()
        {
            Purchased = false;
            CallUpdateCallback();
        }

        internal void Purchase()
        {
            Purchased = true;
            CallUpdateCallback();
        }

        /// <summary>
        /// Only Price changes; BasePrice keeps the value the entry was built with.
        /// </summary>
        internal void SetSoldPrice(int soldPrice)
        {
            Price = soldPrice;
            CallUpdateCallback();
        }

        internal void SetValid(bool valid)
        {
            IsValid = valid;
            CallUpdateCallback();
        }

        internal void CallUpdateCallback()
        {
            _callback?.Invoke();
        }

        #region ISelectable Interface
        public Sprite Sprite => null;

        public string DisplayName
        {
            get
            {
                // Each reward that is present adds its name on a new line above the text so far.
                // Example: a mod for weapon W at price 50 reads as the mod name, then W, then "50
                // Coins".
                string dispayName = Price.ToString() + " Coins";

                if(Weapon)
                {
                    dispayName = Weapon.DisplayName + "\n" + dispayName;
                }
                if(ModReward != null)
                {
                    dispayName = ModReward.DisplayName + "\n" + dispayName;
                }
                if (Reward)
                {
                    dispayName = Reward.DisplayName + "\n" + dispayName;
                }
                if (Asset)
                {
                    dispayName = Asset.DisplayName + "\n" + dispayName;
                }

                return dispayName;
            }
        }

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            // Removing first means a callback registered twice is kept once, and a false toggle
            // only removes it.
            _callback -= callback;

            if (toggle)
            {
                _callback += callback;
            }
        }
        #endregion
    }
}
