using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// An ability a character learns (from its kit, on level up...); the asset is its key.
    /// </summary>
    [CreateAssetMenu(fileName = "Ability", menuName = "ValleLia/Abilities/Ability")]
    public class Ability : RentetorScriptableObject
    {
        public string UniqueId => name;
        public string DisplayName => name;

        public override string ToString() => UniqueId;
    }
}
