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

        public AsyncLoadWeapon GetWeapon(string uniqueId) => new AsyncLoadWeapon(GetWeaponImmediate(uniqueId));

        public WeaponSheet GetWeaponImmediate(string uniqueId) => _weapons.Find(w => w != null && w.UniqueId == uniqueId);

        /// <summary>A weapon drawn with UnityEngine.Random among those <paramref name="exclude"/> leaves (none: a load of no weapon).</summary>
        public AsyncLoadWeapon GetRandomWeaponPredicate(System.Predicate<WeaponSheet> exclude)
        {
            return new AsyncLoadWeapon(_weapons.FindAll(w => w != null && !exclude(w)).Random());
        }
    }
}
