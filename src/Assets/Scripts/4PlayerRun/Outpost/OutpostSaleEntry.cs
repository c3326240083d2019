/*
 * Holds one weapon-mod offer in the sell list: the mod reward, its price and whether it has been
 * taken. Purchase marks the offer taken and invokes the registered callbacks, and ResetPurchased
 * makes it available again. DisplayName builds the label that selectors show; a mod called Scope
 * at 6 coins reads Scope, a line break, then 6 Coins.
 */
using System;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    [Serializable]
    internal class OutpostSaleEntry : ISelectable, IUpdateable, IUpdateable<Action>
    {
        private Action _callback;
        public ArsenalModReward ModReward { get; private set; }
        public int Price { get; private set; }
        public bool Purchased { get; private set; }
        public bool CanPurchase => !Purchased;

        /// <summary>
        /// Only reachable through the internal constructor, which then fills in the mod reward.
        /// </summary>
        private OutpostSaleEntry(int price) {
            ModReward = null;
            Price = price;
            Purchased = false;
        }

        internal OutpostSaleEntry(ArsenalModReward arsenalMod, int price) : this(price) {
            ModReward = arsenalMod;
        }

        internal void ResetPurchased() {
            Purchased = false;
        }

        internal void Purchase() {
            Purchased = true;
            _callback?.Invoke();
        }

        internal void SetSoldedPrice(int soldedPrice) {
            Price = soldedPrice;
        }

        /// <summary>
        /// No icon is provided, so selector views get null.
        /// </summary>
        public Sprite Sprite => null;

        public string DisplayName {
            get {
                string displayName = Price.ToString() + " Coins";
                if (ModReward != null) {
                    displayName = ModReward.DisplayName + "\n" + displayName;
                }
                return displayName;
            }
        }

        public void RegisterUpdateCallback(Action callback, bool toggle) {
            // Removing first means that registering the same callback twice leaves a single
            // subscription, and toggle false only unsubscribes.
            _callback -= callback;
            if (toggle) {
                _callback += callback;
            }
        }
    }
}
