using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Weapons
{
    /// <summary>
    /// All the weapons, found by id. A load completes at once (the assets are in the table).
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponsTable", menuName = "ValleLia/Weapons/WeaponsTable")]
    public class WeaponsTable : RentetorScriptableObject
    {
        public class AsyncLoadWeapon : CustomYieldInstruction
        {
            public WeaponSheet Sheet { get; }
            public override bool keepWaiting => false;

            public AsyncLoadWeapon(WeaponSheet sheet)
            {
                Sheet = sheet;
            }
        }

        [SerializeField] private List<WeaponSheet> _weapons = new List<WeaponSheet>();

        public void Fill(List<WeaponSheet> sheets) => sheets.AddRange(_weapons);

        public bool Contains(string uniqueId) => _weapons.Exists(w => w != null && w.UniqueId == uniqueId);

        public AsyncLoadWeapon GetWeapon(string uniqueId)
        {
            return new AsyncLoadWeapon(_weapons.Find(w => w != null && w.UniqueId == uniqueId));
        }
    }
}
