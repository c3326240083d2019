using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities.Descriptions
{
    /// <summary>
    /// Each ability's description and kind.
    /// </summary>
    [CreateAssetMenu(fileName = "AbilityDescriptionsTable", menuName = "ValleLia/Abilities/AbilityDescriptionsTable")]
    public class AbilityDescriptionsTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public Ability ability;
            public string text;
            public AbilityType type;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public bool TryGetDescription(Ability ability, out Description<Ability> description)
        {
            Entry entry = ability == null ? null : _entries.Find(e => e.ability == ability);
            description = entry == null ? null : new Description<Ability>(ability, entry.text);
            return description != null;
        }

        /// <summary>The abilities' descriptions (their names when the table doesn't describe them), one after the other.</summary>
        public string Contextualize(List<Ability> abilities, string separator)
            => string.Join(separator, abilities.ConvertAll(a => TryGetDescription(a, out Description<Ability> d) ? d.Text : a?.DisplayName));

        /// <summary>The ability's kind (passive when the table doesn't describe it).</summary>
        public AbilityType GetTypeDescription(Ability ability)
        {
            return _entries.Find(e => e.ability != null && e.ability == ability)?.type ?? AbilityType.Passive;
        }
    }
}
