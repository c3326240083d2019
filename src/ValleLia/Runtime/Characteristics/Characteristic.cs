using UnityEngine;

namespace Rentetor.ValleLia.Characteristics
{
    /// <summary>
    /// A stat that sheets give a value to (health, max ammo, magazine size...); the asset is its key.
    /// </summary>
    [CreateAssetMenu(fileName = "Characteristic", menuName = "ValleLia/Characteristics/Characteristic")]
    public class Characteristic : RentetorScriptableObject
    {
        public string DisplayName => name;
    }
}
