/*
 * Binds the generic selector to characters: the list asset supplies the entries, the character
 * reference receives the pick, and the pooler supplies the entry views. TryGetItem searches those
 * views for the one showing a given character.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Characters.UI
{
    /// <summary>A list of characters (the team screen's, the party's...): one entry per character of its list; picking one sets the selected character.</summary>
    internal class CharacterSelector : Selector<CharacterSheet, CharacterSelectorItem>
    {
        [SerializeField] private CharacterReference _selected;
        [SerializeField] private CharacterList _entries;
        [SerializeField] private SelectorItemPooler _pooler;

        protected override Values.ListValue<CharacterSheet> DataSource => _entries;
        protected override Reference<CharacterSheet> SelectedItem => _selected;
        protected override Pooler<CharacterSelectorItem> Pooler => _pooler;

        /// <summary>The entry showing <paramref name="character"/>.</summary>
        internal bool TryGetItem(CharacterSheet character, out CharacterSelectorItem item)
        {
            // This is a linear scan over the live views that compares by reference, so a character
            // shown twice returns the first matching view.
            foreach (CharacterSelectorItem view in Views)
            {
                if (view.Item == character)
                {
                    item = view;
                    return true;
                }
            }
            item = null;
            return false;
        }

        /// <summary>
        /// The class is serializable so the pooler's settings can be edited in the inspector as a
        /// field of the selector.
        /// </summary>
        [System.Serializable]
        private class SelectorItemPooler : BehaviourPooler<CharacterSelectorItem>
        {
            private SelectorItemPooler(int count) : base(count) { }
        }
    }
}
