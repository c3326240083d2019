using UnityEngine;

namespace Rentetor.ValleLia.Characteristics
{
    /// <summary>Writes a characteristic into a text: its name, in the format the texts give it.</summary>
    [CreateAssetMenu(fileName = "CharacteristicDescriptor", menuName = "ValleLia/Characteristics/CharacteristicDescriptor")]
    public class CharacteristicDescriptor : RentetorScriptableObject
    {
        [SerializeField] private string _format = "{0}";

        public string Contextualize(Characteristic characteristic) => string.Format(_format, characteristic?.DisplayName);
    }
}
