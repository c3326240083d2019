/*
 * Shows the saved weapon data of a party member, with one pooled view per slot root of the layout.
 * Each refresh first detaches every view and returns the previous contexts to the static pool. It
 * then takes a fresh context per slot and fills it from the save data when the sheet has a party
 * index. The component also listens to the party save data's update callback and rebuilds for the
 * current sheet whenever it fires.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class CharacterSheetWeaponsView : CharacterSheetUiElement
    {
        [SerializeField] private PartySaveData _playerParty = default;
        [SerializeField] private WeaponsTable _weaponsTable = default;
        [SerializeField] private WeaponDataViewPooler _pooler = default;
        [SerializeField] private WeaponSlotLayout _layout = default;
        [SerializeField] private List<WeaponDataView> _items;

        private Action _onPartyChangeCallback;
        /// <summary>
        /// Created once and cached, so registering and unregistering pass the same delegate
        /// instance.
        /// </summary>
        private Action OnPartyChangeCallback => _onPartyChangeCallback ?? (_onPartyChangeCallback = OnPartyChange);
        private List<WeaponDataContext> _contexts;
        /// <summary>
        /// Holds every context handed to a view, so they can all be returned to the pool on the
        /// next SetUp.
        /// </summary>
        private List<WeaponDataContext> Contexts => _contexts ?? (_contexts = new List<WeaponDataContext>());
        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _playerParty.RegisterUpdateCallback(OnPartyChangeCallback, register);
        }

        [Serializable]
        private class WeaponDataViewPooler : BehaviourPooler<WeaponDataView>
        {
            public WeaponDataViewPooler(int initialCount) : base(initialCount)
            {
            }
        }

        protected override void SetUp(CharacterSheet sheet)
        {
            ClearContexts();
            // A negative index, from no sheet or from GetCharacterIndex, leaves every slot context
            // unfilled.
            int index = sheet.IsNotNull() ? _playerParty.GetCharacterIndex(sheet) : -1;
            using (_layout.PoolRoots(out List<WeaponSlotLayout.WeaponSlotRoot> roots))
            {
                _pooler.FreeOrGetCount(_items, roots.Count);
                for (int i = 0; i < roots.Count; i++)
                {
                    var root = roots[i];
                    var view = _items[i];
                    // Pooled contexts are only written when index >= 0; otherwise the view
                    // receives the context exactly as the pool returns it.
                    var context = StaticPooler<WeaponDataContext>.Get();
                    if (index >= 0)
                    {
                        context.owner = sheet;
                        context.weaponData = _playerParty.GetWeaponData(index, root.Key);
                        // The saved weapon id for this slot is resolved through the weapons table
                        // to find the weapon sheet.
                        context.sheet = _weaponsTable.GetWeapon(context?.weaponData?.id).Sheet;
                    }
                    view.SetInstance(context);
                    Contexts.Add(context);
                }
            }
        }

        private void OnPartyChange()
        {
            SetUp(Current);
        }
        private void ClearContexts()
        {
            // Views are detached before their contexts are freed, so no view keeps pointing at a
            // context the pool may hand out again.
            foreach (var item in _items)
            {
                item.SetInstance(null);
            }
            var contexts = Contexts;
            foreach (var context in contexts)
            {
                StaticPooler<WeaponDataContext>.Free(context);
            }
            contexts.Clear();
        }

        /// <summary>
        /// Collects views, including inactive ones, from the layout, or from the pooler's root when
        /// no layout is set.
        /// </summary>
        private void FillItems()
        {
            if (_layout.IsNotNull())
            {
                _layout.GetComponentsInChildren(true, _items);
            }
            else
            {
                _pooler.Root.Safe()?.GetComponentsInChildren(true, _items);
            }
        }
    }
}
