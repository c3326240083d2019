using UnityEngine;

namespace Rentetor.ValleLia.WeaponMods
{
    /// <summary>
    /// A weapon mod's asset; the abilities it gives are in the WeaponModAbilityTable.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponModSheet", menuName = "ValleLia/WeaponMods/WeaponModSheet")]
    public class WeaponModSheet : RentetorScriptableObject
    {
        public string UniqueId => name;

        public override string ToString() => UniqueId;
    }
}
