/*
 * A selector row for one sale entry: it refuses selection when it has no entry, and pushes its
 * entry into the view whenever it updates.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class OutpostSaleEntrySelectorItem : SelectorItem<OutpostSaleEntry>
    {
        [SerializeField] private OutpostSaleEntryUI _view;

        protected override bool CheckCanBeSelected() {
            return base.CheckCanBeSelected() && Item != null;
        }

        protected override void OnUpdated() {
            base.OnUpdated();
            // The view is optional, and without it the row still takes part in selection.
            if (_view.IsNotNull()) {
                _view.SetInstance(_item);
            }
        }
    }
}
