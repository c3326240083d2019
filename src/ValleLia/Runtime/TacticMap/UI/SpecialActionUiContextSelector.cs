/*
 * Wires the generic selector the same way as the special action selector, but over held-action
 * contexts, so each entry also carries its holding unit; the picked context is written to the
 * selected reference.
 */
using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.TacticMap.UI
{
    /// <summary>A list of held special actions (the party's strategic assets...): one entry each; picking one sets the picked one.</summary>
    public class SpecialActionUiContextSelector : Selector<SpecialActionUiContext, SpecialActionUiContextSelectorItem>
    {
        [SerializeField] private SpecialActionUiContextList _entries;
        [SerializeField] private SpecialActionUiContextReference _selected;
        [SerializeField] private ItemPooler _pooler;

        protected override ListValue<SpecialActionUiContext> DataSource => _entries;
        protected override Reference<SpecialActionUiContext> SelectedItem => _selected;
        protected override Pooler<SpecialActionUiContextSelectorItem> Pooler => _pooler;

        /// <summary>
        /// This concrete, serializable subclass gives the generic BehaviourPooler a type that the
        /// _pooler field can serialize on the component.
        /// </summary>
        [Serializable]
        private class ItemPooler : BehaviourPooler<SpecialActionUiContextSelectorItem>
        {
            private ItemPooler(int count) : base(count) { }
        }
    }
}
