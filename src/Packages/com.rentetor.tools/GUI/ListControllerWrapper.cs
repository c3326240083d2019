using System;
using System.Collections.Generic;
using UnityEngine;
using Values;

namespace Rentetor.Tools.GUI
{
    /// <summary>Where a view puts its items: the shared list it fills when it has one, else the list views it hands them to.</summary>
    [Serializable]
    public class ListControllerWrapper<TItem, TList, TController, TSelector>
        where TList : ListValue<TItem>
        where TController : Component, IItemsOverride<TItem>
        where TSelector : Component, IItemsOverride<TItem>
    {
        [SerializeField] private TList _list;
        [SerializeField] private TController _controller;
        [SerializeField] private TSelector _selector;

        public void SetItems(List<TItem> items)
        {
            if (_list != null)
            {
                _list.Set(items ?? new List<TItem>());
                return;
            }
            if (_controller != null) _controller.OverrideItems(items);
            if (_selector != null) _selector.OverrideItems(items);
        }
    }
}
