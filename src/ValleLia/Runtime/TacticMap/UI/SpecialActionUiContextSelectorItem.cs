using System.Collections.Generic;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.UI
{
    /// <summary>An entry of a <see cref="SpecialActionUiContextSelector"/>: its name, and its elements (uses left...) handed its context.</summary>
    public class SpecialActionUiContextSelectorItem : SelectorItem<SpecialActionUiContext>
    {
        [SerializeField] private List<SpecialActionUiElement> _elements = new List<SpecialActionUiElement>();

        protected override void OnUpdated()
        {
            base.OnUpdated();
            if (_elements.Count == 0) GetComponentsInChildren(true, _elements);
            _elements.ForEach(e => e.SetInstance(_item));
        }
    }
}
