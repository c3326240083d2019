using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.UI
{
    /// <summary>The view of a special action without a holder (an asset on sale...): hands it, as a context, to its elements.</summary>
    public class SpecialActionProxyUI : MonoBehaviour
    {
        [SerializeField] private List<SpecialActionUiElement> _elements = new List<SpecialActionUiElement>();

        private SpecialActionUiContext _context;

        public void SetInstance(SpecialActionProxy action)
        {
            _context ??= SpecialActionUiContext.Get();
            _context.SA = action;
            if (_elements.Count == 0) GetComponentsInChildren(true, _elements);
            _elements.ForEach(e => e.SetInstance(action == null ? null : _context));
        }
    }
}
