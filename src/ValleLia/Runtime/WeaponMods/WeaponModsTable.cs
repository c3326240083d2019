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

        public bool TryGetWeaponMod(string uniqueId, ref WeaponModSheet mod)
        {
            WeaponModSheet found = _mods.Find(m => m != null && m.UniqueId == uniqueId);
            if (found == null)
            {
                return false;
            }

            mod = found;
            return true;
        }

        /// <summary>Adds the mods of these ids, skipping unknown ones.</summary>
        public void FillById(List<string> ids, List<WeaponModSheet> mods)
        {
            WeaponModSheet mod = null;
            foreach (string id in ids)
            {
                if (TryGetWeaponMod(id, ref mod))
                {
                    mods.Add(mod);
                }
            }
        }
    }
}
