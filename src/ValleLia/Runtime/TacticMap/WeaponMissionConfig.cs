using System;
using Rentetor.ValleLia.Weapons;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// A weapon a unit takes into a mission, with its ammo (-1: full) and spare magazines.
    /// </summary>
    [Serializable]
    public class WeaponMissionConfig
    {
        public WeaponSheet sheet;
        public int ammo = -1;
        public int magazines;
    }
}
