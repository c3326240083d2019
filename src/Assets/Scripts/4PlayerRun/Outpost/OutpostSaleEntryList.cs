/*
 * A list asset of sale entries, with a lookup that finds the entry for one character's mod in one
 * weapon slot.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.WeaponMods;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    [CreateAssetMenu(fileName = "OutpostSaleEntryList", menuName = "MetalSlug/PlayerRun/Outpost/OutpostSaleEntryList")]
    internal class OutpostSaleEntryList : ListValue<OutpostSaleEntry>
    {
        internal bool TryGetEntry(CharacterSheet owner, string slot, WeaponModSheet mod, out OutpostSaleEntry entry) {
            entry = null;
            // An empty list or any missing argument returns false without scanning.
            if (_value.IsNullOrEmpty() || mod.IsNull() || owner.IsNull() || slot.IsNullOrEmpty()) {
                return false;
            }
            foreach (OutpostSaleEntry current in _value) {
                // The negated inequalities amount to equality on owner, slot id and base mod, and
                // the first entry matching all three is returned.
                if (!(current.ModReward.Owner != owner)
                    && !(current.ModReward.BaseWeaponData.slotId != slot)
                    && !(current.ModReward.BaseWeaponMod != mod)) {
                    entry = current;
                    return true;
                }
            }
            return false;
        }
    }
}
