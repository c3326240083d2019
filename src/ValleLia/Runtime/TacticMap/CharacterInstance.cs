using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Characters;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// A character during a mission: its sheet, whether it's alive, its weapons.
    /// </summary>
    public class CharacterInstance
    {
        private readonly List<WeaponInstance> _weapons = new List<WeaponInstance>();
        private readonly bool _enemy;

        public CharacterSheet Sheet { get; }
        public bool Alive { get; set; } = true;

        public CharacterInstance(CharacterSheet sheet, bool enemy = false)
        {
            Sheet = sheet;
            _enemy = enemy;
        }

        /// <summary>Whether the unit fights on the enemy side.</summary>
        public bool IsEnemy() => _enemy;

        public PoolableList<WeaponInstance> PoolWeapons(EWeaponInstanceFilter filter, out List<WeaponInstance> weapons)
        {
            PoolableList<WeaponInstance> pool = PoolableList<WeaponInstance>.Pool(out weapons);
            weapons.AddRange(_weapons);
            return pool;
        }

        public override string ToString() => Sheet == null ? "none" : Sheet.UniqueId;
    }
}
