using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>An ability list of a view, filled from the view's own list (through its shared list when it has one).</summary>
    [Serializable]
    public class AbilityListControllerWrapper
    {
        [SerializeField] private AbilityList _list;
        [SerializeField] private AbilityListUIController _controller;

        public void SetItems(List<AbilityContext> items)
        {
            if (_list != null) _list.Set(items ?? new List<AbilityContext>());
            else _controller.Safe()?.OverrideItems(items);
        }

        public void ClearItems() => SetItems(null);
    }
}
