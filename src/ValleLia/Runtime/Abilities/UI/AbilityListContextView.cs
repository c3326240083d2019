/*
 * Shows the names of a set of abilities by having the pooler match the item views to the non-null
 * abilities, then handing each view its ability in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools;
using Rentetor.ValleLia.Abilities.Descriptions;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>Shows a list of abilities, one pooled item each.</summary>
    public class AbilityListContextView : MonoBehaviour
    {
        [SerializeField] private AbilityItemViewPooler _pooler;
        private readonly List<AbilityTooltipItemView> _items = new List<AbilityTooltipItemView>();

        public void SetItems(IEnumerable<Ability> abilities)
        {
            // A null set, or null entries in it, are dropped, so neither shows an item.
            List<Ability> shown = abilities?.Where(a => a != null).ToList() ?? new List<Ability>();
            _pooler.FreeOrGetCount(_items, shown.Count);
            for (int i = 0; i < shown.Count; i++)
            {
                _items[i].SetAbility(shown[i]);
            }
        }

        [Serializable]
        private class AbilityItemViewPooler : BehaviourPooler<AbilityTooltipItemView>
        {
            private AbilityItemViewPooler(int count) : base(count) { }
        }
    }
}
