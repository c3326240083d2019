/*
 * Sets a flag telling whether the weapon matches the slot id set on this view. The slot the weapon
 * is stored in decides first; otherwise the view falls back to the slots its system allows.
 */
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.GUI;
using UnityEngine;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Characters;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataSlotTypeView : WeaponDataUiElement
    {
        [SerializeField] WeaponSlotsConstraints _constraints;
        [SerializeField] string _id;
        [SerializeField] BoolTarget _target;

        protected override void SetUp(WeaponDataContext context)
        {
            if(context == null)
            {
                _target.SafeSetValue(false);
                return;
            }
            
            // A stored slot decides directly: "left" against an _id of "left" gives true. An empty
            // stored slot matches only an empty _id; otherwise it falls through to the system
            // check below.
            if(context.weaponData is { slotId : var id }) 
            {
                if(id.IsNullOrEmpty()) 
                {
                    if(_id.IsNullOrEmpty())
                    {
                        _target.SafeSetValue(true);
                        return;
                    }
                }
                else 
                {
                    _target.SafeSetValue(id == _id);
                    return;
                }
            }

            // Without a sheet, system or constraints to check, only an empty _id counts as a
            // match.
            if(context.sheet == null || context.sheet.System == null || _constraints == null)
            {
                _target.SafeSetValue(_id.IsNullOrEmpty());
                return;
            }
            
            var system = context.sheet.System;
            using var list = PoolableList<string>.Pool();
            _constraints.FillValidSlots(system, list.List);
            
            
            _target.SafeSetValue(list.List.Contains(_id));
        }

        /// <summary>
        /// Yields the empty id first, then each slot id of the constraints when they are set.
        /// </summary>
        IEnumerable<string> GetIds() 
        {
            yield return string.Empty;
            if(_constraints)
            {
                for (int i = 0, length = _constraints.SlotsCount; i < length; i++)
                {
                    yield return _constraints.SlotId(i);
                }
            }
        }
    }
}
