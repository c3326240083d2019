/*
 * Pooled UI context for a chain of weapon mods, either a single mod or a dependency chain, along
 * with its weapon system, price and unlocked state. Instances come from the static pool through
 * Pool, which fills the mod list, and SetUp then assigns the system, state and price. Unlock is
 * the only member that notifies registered update callbacks.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class ModChainContext : IPoolable, ISelectable, IUpdateable, IUpdateable<System.Action>
    {
        /// <summary>
        /// Created in Prepare and freed together with its items in ResetElement; Add requires it to
        /// exist.
        /// </summary>
        private PoolableList<WeaponModContext> _mods;

        private System.Action _onUpdateCallback;

        public IReadOnlyList<WeaponModContext> Mods => _mods.List;

        public WeaponSystem System { get; private set; }

        public int Price { get; private set; }

        public bool Unlocked { get; private set; }

        public static ModChainContext Pool(WeaponModSheet mod)
        {
            ModChainContext mcc = StaticPooler<ModChainContext>.Get();
            mcc.Add(mod);
            return mcc;
        }

        public static ModChainContext Pool(DependencyChain chain)
        {
            ModChainContext mcc = StaticPooler<ModChainContext>.Get();
            foreach (WeaponModSheet mod in chain.Mods)
                mcc.Add(mod);
            return mcc;
        }

        public void Add(WeaponModSheet mod)
        {
            // Wraps the sheet in a mod context, passing null for the first two arguments and an
            // empty string, and discards the extra out value.
            WeaponModContext wmc = WeaponModContext.Get(null, null, mod, string.Empty, out _);
            _mods.List.Add(wmc);
        }

        /// <summary>
        /// Assigns the values without notifying listeners.
        /// </summary>
        public void SetUp(WeaponSystem system, bool unlocked, int price)
        {
            System = system;
            Unlocked = unlocked;
            Price = price;
        }

        /// <summary>
        /// Sets the price to 0 and notifies listeners once; calling it again on an unlocked chain
        /// does nothing.
        /// </summary>
        public void Unlock()
        {
            if (!Unlocked)
            {
                Price = 0;
                Unlocked = true;
                _onUpdateCallback?.Invoke();
            }
        }

        /// <summary>
        /// Returns &lt;empty&gt; when there is no list or no mod. Otherwise it returns the first
        /// mod's text followed by the count, so three mods starting with A give A[3].
        /// </summary>
        public override string ToString()
        {
            List<WeaponModContext> mods = _mods?.List;
            if (mods.IsNullOrEmpty())
                return "<empty>";

            using (PoolableStringBuilder.Pool(out System.Text.StringBuilder builder))
            {
                builder.Append(mods.First().ToString());
                builder.Append('[');
                builder.Append(mods.Count);
                builder.Append(']');
            }

            return $"{mods.First()}[{mods.Count}]";
        }

        #region ISelectable
        public Sprite Sprite => null;

        public string DisplayName => null;

        public void Prepare()
        {
            _mods = PoolableList<WeaponModContext>.Pool();
        }

        /// <summary>
        /// Frees the pooled mod contexts and their list, then clears the price and unlocked state
        /// for the next use.
        /// </summary>
        public void ResetElement()
        {
            _mods.FreeItemsAndList();
            _mods = null;
            Price = 0;
            Unlocked = false;
        }
        #endregion

        #region IUpdateable
        public void RegisterUpdateCallback(System.Action callback, bool toggle)
        {
            if (toggle) _onUpdateCallback += callback;
            else _onUpdateCallback -= callback;
        }
        #endregion
    }
}
