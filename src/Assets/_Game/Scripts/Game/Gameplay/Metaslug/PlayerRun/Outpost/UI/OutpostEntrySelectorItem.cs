/*
 * Selector item that runs the base update and then passes its current entry to the OutpostEntryUI
 * view, if one is assigned.
 */
using Rentetor.Tools.GUI;
using UnityEngine;
using EventExtensions = Rentetor.LButtonExtensions;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class OutpostEntrySelectorItem : SelectorItem<OutpostEntry>
    {
        [SerializeField]
        private OutpostEntryUI _view;
        
        protected override void OnUpdated()
        {
            base.OnUpdated();

            if (_view.IsNotNull())
            {
                _view.SetInstance(_item);
            }
        }
    }
}
