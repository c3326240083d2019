using System;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Characteristics;
using UnityEngine;
using Rentetor.Tools.Localization;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// A playable (or enemy) character's asset: its id, its name and the base values of its characteristics.
    /// Its views are called back when a screen changes what it shows of it (its picked kit...).
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterSheet", menuName = "ValleLia/Characters/CharacterSheet")]
    public class CharacterSheet : RentetorScriptableObject, ILockableUpdateable
    {
        [SerializeField] private string _displayName;
        [SerializeField] private LocalizedStringHandler _localizedDisplayName = new LocalizedStringHandler();
        [SerializeField] private CharacteristicValues _characteristics = new CharacteristicValues();
        [Tooltip("The prefix of its animations' ids and tables")]
        [SerializeField] private string _prefix;
        [SerializeField] private Sprite _sprite;
        [NonSerialized] private Action _onUpdate;

        public string UniqueId => name;

        /// <summary>True when <paramref name="id"/> names the character, maybe with more (a mood, a variant: "Marco_Angry").</summary>
        public bool TryMatchWeak(string id, StringComparison comparison) => !string.IsNullOrEmpty(id) && id.IndexOf(UniqueId, comparison) >= 0;
        public LocalizedStringHandler LocalizedDisplayName => _localizedDisplayName;
        public string DisplayName => string.IsNullOrEmpty(_displayName) ? name : _displayName;

        /// <summary>Its icon (a portrait card's picture).</summary>
        public Sprite Sprite => _sprite;
        public string Prefix => _prefix;

        public int GetValue(Characteristic characteristic, Modifiers modifiers = null)
        {
            return _characteristics.GetValue(characteristic, modifiers);
        }

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle) _onUpdate += callback;
            else _onUpdate -= callback;
        }

        public void CallUpdateCallback() => _onUpdate?.Invoke();

        public override string ToString() => UniqueId;
    }
}
