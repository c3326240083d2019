using System.Collections.Generic;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// A unit's weapon during a mission: its slot, mods and the ammo left.
    /// </summary>
    public class WeaponInstance
    {
        private readonly List<WeaponModSheet> _mods = new List<WeaponModSheet>();

        public WeaponSheet Sheet { get; }
        public string SlotId { get; }
        /// <summary>Given during the mission (not one of the unit's own weapons).</summary>
        public bool WasAdded { get; }
        public int CurrentAmmo { get; set; }
        /// <summary>The unit that carries it.</summary>
        public CharacterInstance Owner { get; set; }

        public WeaponInstance(WeaponSheet sheet, string slotId, int ammo, List<WeaponModSheet> mods, bool wasAdded)
        {
            Sheet = sheet;
            SlotId = slotId;
            CurrentAmmo = ammo;
            WasAdded = wasAdded;
            if (mods != null)
            {
                _mods.AddRange(mods);
            }
        }

        /// <summary>The weapon's value of <paramref name="characteristic"/>, with the weapon's own modifiers.</summary>
        public int GetValueWithModifiers(Characteristic characteristic)
        {
            using (Modifiers modifiers = Modifiers.Pool())
            {
                Sheet.SetupModifiers(modifiers, false);
                return Sheet.GetValue(characteristic, modifiers);
            }
        }

        public bool TryFillMods(List<WeaponModSheet> mods)
        {
            mods.AddRange(_mods);
            return _mods.Count > 0;
        }
    }
}
