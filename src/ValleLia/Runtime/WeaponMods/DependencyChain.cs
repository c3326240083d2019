using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// Mods (or abilities) that upgrade one another in order, the chain's type, and the price of unlocking a mod chain for a weapon system.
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
        [SerializeField] private List<Ability> _abilities = new List<Ability>();
        [SerializeField] private EChainType _chainType = EChainType.NextLevel;

        public List<WeaponModSheet> Mods => _mods;
        public List<Ability> Abilities => _abilities;
        public EChainType ChainType => _chainType;

        public bool TryGetPrice(WeaponSystem system, out int price)
        {
            Price entry = _prices.Find(p => p.system == system);
            price = entry?.price ?? 0;
            return entry != null;
        }
    }
}
