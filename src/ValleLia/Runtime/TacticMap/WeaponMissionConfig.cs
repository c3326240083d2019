using System;
using System.Collections.Generic;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// A weapon a unit takes into a mission, in its slot with its mods, with its ammo (-1: full) and spare magazines.
    /// </summary>
    [Serializable]
    public class WeaponMissionConfig
    {
        public WeaponSheet sheet;
        public string slot;
        public List<WeaponModSheet> mods = new List<WeaponModSheet>();
        public int ammo = -1;
        public int magazines;
    }
}
