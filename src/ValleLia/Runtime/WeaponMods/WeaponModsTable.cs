/*
 * Finds weapon mods by UniqueId, which is the asset's name, in a serialized list, either one id at
 * a time or for a whole list of ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.WeaponMods
{
    /// <summary>
    /// All the weapon mods, found by id.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponModsTable", menuName = "ValleLia/WeaponMods/WeaponModsTable")]
    public class WeaponModsTable : RentetorScriptableObject
    {
        [SerializeField] private List<WeaponModSheet> _mods = new List<WeaponModSheet>();

        public bool TryGetWeaponMod(string uniqueId, out WeaponModSheet mod)
        {
            // The first match wins, and null slots are skipped.
            mod = _mods.Find(m => m != null && m.UniqueId == uniqueId);
            return mod != null;
        }

        /// <summary>Adds the mods of these ids, skipping unknown ones.</summary>
        public void FillById(List<string> ids, List<WeaponModSheet> mods)
        {
            // Mods are added in id order; a repeated id adds its mod again, and mods already in
            // the list are not checked.
            foreach (string id in ids)
            {
                if (TryGetWeaponMod(id, out WeaponModSheet mod))
                {
                    mods.Add(mod);
                }
            }
        }
    }
}
