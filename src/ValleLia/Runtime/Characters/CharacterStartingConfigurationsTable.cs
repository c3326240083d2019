using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// Maps each character to its starting kits.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterStartingConfigurationsTable", menuName = "ValleLia/Characters/CharacterStartingConfigurationsTable")]
    public class CharacterStartingConfigurationsTable : RentetorScriptableObject
    {
        [SerializeField] private List<CharacterStartingConfiguration> _entries = new List<CharacterStartingConfiguration>();

        public bool TryGetStartingConfiguration(CharacterSheet sheet, out CharacterStartingConfiguration configuration)
        {
            configuration = sheet == null ? null : _entries.Find(e => e.character == sheet);
            return configuration != null;
        }

        /// <summary>The kit of that index, or the first one when the index is out of range; null if the character has none.</summary>
        public StartingKit GetConfig(CharacterSheet sheet, int kitIndex)
        {
            if (!TryGetStartingConfiguration(sheet, out CharacterStartingConfiguration configuration) || configuration.kits.Count == 0)
            {
                return null;
            }

            return kitIndex >= 0 && kitIndex < configuration.kits.Count ? configuration.kits[kitIndex] : configuration.kits[0];
        }

        public bool TryGetStartingKitIndex(CharacterSheet sheet, StartingKit kit, out int kitIndex)
        {
            kitIndex = TryGetStartingConfiguration(sheet, out CharacterStartingConfiguration configuration) ? configuration.kits.IndexOf(kit) : -1;
            return kitIndex >= 0;
        }

        public void FillWeapons(CharacterSheet sheet, List<WeaponSheet> weapons, int kitIndex)
        {
            StartingKit kit = GetConfig(sheet, kitIndex);
            if (kit != null)
            {
                weapons.AddRange(kit.weapons.FindAll(w => w != null));
            }
        }

        /// <summary>Adds the abilities of all the character's kits, each once (those already in the list are not added again).</summary>
        public void FillAbilities(CharacterSheet sheet, List<Ability> abilities)
        {
            if (TryGetStartingConfiguration(sheet, out CharacterStartingConfiguration configuration))
            {
                configuration.kits.ForEach(k => abilities.AddRange(k.abilities.FindAll(a => a != null && !abilities.Contains(a))));
            }
        }

        /// <summary>Adds the abilities of the kit of that index that the list doesn't hold yet (a kit after another adds only its own).</summary>
        public void FillAbilities(CharacterSheet sheet, List<Ability> abilities, int kitIndex)
        {
            StartingKit kit = GetConfig(sheet, kitIndex);
            if (kit != null)
            {
                abilities.AddRange(kit.abilities.FindAll(a => a != null && !abilities.Contains(a)));
            }
        }
    }
}
