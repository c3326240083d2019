using System;
using System.Collections.Generic;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// Mods that upgrade one another in order, and the price of unlocking the chain for a weapon system.
    /// </summary>
    [Serializable]
    public class DependencyChain
    {
        [Serializable]
        public class Price
        {
            public WeaponSystem system;
            public int price;
        }

        [SerializeField] private List<WeaponModSheet> _mods = new List<WeaponModSheet>();
        [SerializeField] private List<Price> _prices = new List<Price>();

        public List<WeaponModSheet> Mods => _mods;

        public bool TryGetPrice(WeaponSystem system, out int price)
        {
            Price entry = _prices.Find(p => p.system == system);
            price = entry?.price ?? 0;
            return entry != null;
        }
    }
}
