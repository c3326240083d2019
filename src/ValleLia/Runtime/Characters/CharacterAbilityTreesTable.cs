/*
 * Maps character sheets to their ability trees by reference, with a Try form and a form that
 * returns null when there is no tree.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// Maps each character to its ability tree.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterAbilityTreesTable", menuName = "ValleLia/Characters/CharacterAbilityTreesTable")]
    public class CharacterAbilityTreesTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public CharacterSheet character;
            public AbilityTree tree = new AbilityTree();
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public bool TryGetAbilityTree(CharacterSheet sheet, out AbilityTree tree)
        {
            // A null sheet skips the search; the first entry for the sheet wins, and an entry with
            // a null tree counts as missing.
            tree = sheet == null ? null : _entries.Find(e => e.character == sheet)?.tree;
            return tree != null;
        }

        /// <summary>The character's tree; null when it has none.</summary>
        public AbilityTree GetAbilityTree(CharacterSheet sheet) => TryGetAbilityTree(sheet, out AbilityTree tree) ? tree : null;
    }
}
