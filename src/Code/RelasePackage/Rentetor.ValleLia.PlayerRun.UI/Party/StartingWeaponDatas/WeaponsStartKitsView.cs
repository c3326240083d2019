/*
 * Lays out one weapon view per slot root of the slot layout and fills each view with the starting
 * kit's weapon that fits that slot. The pooler sizes the views list to the number of roots, and
 * each view is reparented under its root. A pooled copy of the kit's weapons is consumed as slots
 * are filled: the first weapon whose system is valid for a slot is taken and removed, so it cannot
 * fill a later slot. Slots with no match get an empty context with ammo -1. So does every slot
 * when there is no character or no kit.
 */
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    [AddComponentMenu("MetalSlug/Barracks/UI/WeaponsStartKitsView")]
    internal class WeaponsStartKitsView : StartingKitUiElement
    {
        [SerializeField] private Characteristic _maxAmmo = null;
        [SerializeField] private WeaponSlotsConstraints _slotConstraint = default;
        [SerializeField] private CharacterReference _character = null;
        [SerializeField] private WeaponDataViewPooler _pooler = null;
        [SerializeField] private List<WeaponDataView> _views = null;
        [SerializeField] private WeaponSlotLayout _slotLayout = null;

        protected override void SetUp(StartingKit kit)
        {
            // SafeGetObject tolerates an unassigned reference; a null character later turns every
            // slot into an empty one.
            var character = _character.SafeGetObject();
            using (_slotLayout.PoolRoots(out List<WeaponSlotLayout.WeaponSlotRoot> Roots))
            {
                var count = Roots.Count;
                // _views is indexed by slot position below, so after this call it must hold at
                // least count views.
                _pooler.FreeOrGetCount(_views, count);
                var nullchara = character.IsNull() || kit == null;
                // With a null kit, both the pooled handle and list are null; a using on a null
                // value is allowed in C#, and nullchara keeps the list from being searched.
                using (var sheets = kit?.weapons.Pool())
                {
                    var list = sheets?.List;
                    for (int i = 0; i < count; i++)
                    {
                        var root = Roots[i];
                        var dataView = _views[i];
                        dataView.transform.SetParent(root.Value);
                        // Short-circuit: when nullchara is true the slot lookup is skipped
                        // entirely.
                        if (nullchara
                            || !TryGetWeaponForSlot(list, root.Key, out WeaponSheet sheet))
                        {
                            // An empty slot keeps its slot id but has no sheet, ammo -1, no
                            // magazines and a default id.
                            dataView.SetInstance(new WeaponDataContext
                            {
                                owner = character,
                                sheet = null,
                                weaponData = new()
                                {
                                    slotId = root.Key,
                                    ammo = -1,
                                    magazines = 0,
                                    id = default
                                }
                            });
                            continue;
                        }
                        // Removing the match means that, if a kit has two weapons whose systems
                        // both fit slots A and B, A gets the first weapon and B the second,
                        // instead of both showing the first.
                        list.Remove(sheet);
                        // Starting ammo is the weapon's full max-ammo characteristic, with zero
                        // magazines.
                        var max = sheet.GetValue(_maxAmmo);
                        dataView.SetInstance(new WeaponDataContext
                        {
                            owner = character,
                            sheet = sheet,
                            weaponData = new()
                            {
                                slotId = root.Key,
                                id = sheet.UniqueId,
                                ammo = max,
                                magazines = 0
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// First match in list order wins, so the order of the kit's weapons decides which weapon
        /// takes a slot when several fit.
        /// </summary>
        private bool TryGetWeaponForSlot(List<WeaponSheet> weapons, string slotId, out WeaponSheet sheet)
        {
            // Covers both a null list (no kit) and a list emptied by earlier slots.
            if (weapons.IsNullOrEmpty())
            {
                sheet = null;
                return false;
            }
            foreach (var weapon in weapons)
            {
                var system = weapon.System;
                if (_slotConstraint.IsValidSlot(system, slotId))
                {
                    sheet = weapon;
                    return true;
                }
            }
            sheet = null;
            return false;
        }

        /// <summary>
        /// Refills _views with every active WeaponDataView on this object and its children.
        /// </summary>
        private void FillViewsInChildren()
        {
            this.GetComponentsInChildren(_views);
        }

        [System.Serializable]
        public class WeaponDataViewPooler : BehaviourPooler<WeaponDataView>
        {
            public WeaponDataViewPooler(int count) : base(count) { }
        }
    }
}
