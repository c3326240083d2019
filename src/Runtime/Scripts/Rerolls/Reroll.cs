/*
 * A reroll asset pairs a per-level price table with a pluggable implementation. Perform and Valid
 * forward to the implementation, and do nothing or return false when none is set. TryGetNextPrice
 * reads the price for the next purchase level, and listeners registered through
 * RegisterUpdateCallback are notified by CallUpdate.
 */
using System;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public class Reroll : RentetorScriptableObject, IUpdateable, IUpdateable<Action>
    {
        [SerializeField]
        private List<SPrice> _prices;
        [SerializeField]
        private RerollImplementation _implementation;
        private Action _onUpdateCallback;

        /// <summary>
        /// The asset name is the identifier, so renaming the asset changes the id.
        /// </summary>
        public string UniqueId => name;

        public void Perform()
        {
            if (_implementation.IsNotNull())
                _implementation.Perform();
        }

        public bool Valid()
        {
            return _implementation.IsNotNull() && _implementation.Valid();
        }

        public bool TryGetNextPrice(int maxUses, out int price)
        {
            // maxUses indexes the price list. With two prices, 0 and 1 return a price, while 2 or
            // more report no further level and output 0.
            if (maxUses >= _prices.Count)
            {
                price = 0;
                return false;
            }

            price = _prices[maxUses].price;
            return true;
        }

        public void CallUpdate()
        {
            _onUpdateCallback?.Invoke();
        }

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            // Removing the callback first keeps it from being added twice; passing toggle false
            // only unregisters it.
            _onUpdateCallback -= callback;
            if (toggle)
                _onUpdateCallback += callback;
        }

        [Serializable]
        private struct SPrice
        {
            public int price;
        }
    }

    public class RerollList : Values.ListValue<Reroll> { }

    public class RerollReference : Tools.References.Reference<Reroll> { }
}
