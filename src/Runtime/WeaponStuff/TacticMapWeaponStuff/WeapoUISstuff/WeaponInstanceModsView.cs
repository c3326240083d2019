/*
 * Displays a weapon instance's mod slots: the max-mods characteristic, with modifiers applied,
 * goes to an int target, and the list controller receives one context per mod on the weapon. A
 * missing instance shows 0 and clears the list.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Weapons.UI
{
    internal class WeaponInstanceModsView : WeaponInstanceUiElement
    {
        [SerializeField] Characteristic _maxMods = null;
        [SerializeField] Tools.ValueTarget.IntTarget _maxModsTarget = null;

        [SerializeField] WeaponModContextListController _listController = null;

        List<WeaponModContext> _contexts = null;
        /// <summary>
        /// Created on first use and reused on every SetUp.
        /// </summary>
        List<WeaponModContext> Contexts => _contexts ?? (_contexts = new List<WeaponModContext>());

        protected override void SetUp(WeaponInstance instance)
        {
            instance = instance.Safe();
            if (instance == null)
            {
                _maxModsTarget.SafeSetValue(0);
                _listController.Safe()?.OverrideItems(null);
                return;
            }
            int maxMods = instance.GetValueWithModifiers(_maxMods);
            _maxModsTarget.SafeSetValue(maxMods);
            var contexts = Contexts;
            // Earlier contexts are freed and removed before rebuilding, so entries never pile up
            // across calls.
            contexts.FreeAndClear();
            // The pooled mod list lives only inside this block; the controller gets the persistent
            // contexts list, not the mods.
            using (PoolableList<WeaponModSheet>.Pool(out var mods))
            {
                instance.TryFillMods(mods);
                foreach (var mod in mods)
                {
                    contexts.Add(WeaponModContext.Get(instance, mod, out _));
                }
                _listController.Safe()?.OverrideItems(contexts);
            }
        }
    }
}
