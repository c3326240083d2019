using Rentetor.ValleLia.Characteristics;
using UnityEngine;
using UnityEngine.Localization;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// A playable (or enemy) character's asset: its id, its name and the base values of its characteristics.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterSheet", menuName = "ValleLia/Characters/CharacterSheet")]
    public class CharacterSheet : RentetorScriptableObject
    {
        [SerializeField] private string _displayName;
        [SerializeField] private LocalizedString _localizedDisplayName = new LocalizedString();
        [SerializeField] private CharacteristicValues _characteristics = new CharacteristicValues();

        public string UniqueId => name;
        public LocalizedString LocalizedDisplayName => _localizedDisplayName;
        public string DisplayName => string.IsNullOrEmpty(_displayName) ? name : _displayName;

        public int GetValue(Characteristic characteristic, Modifiers modifiers = null)
        {
            return _characteristics.GetValue(characteristic, modifiers);
        }

        public override string ToString() => UniqueId;
    }
}
