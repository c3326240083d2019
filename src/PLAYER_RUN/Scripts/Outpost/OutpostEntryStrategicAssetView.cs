/*
 * Shows the strategic asset of an outpost entry: a bool target flags whether one exists, and the
 * special action proxy view receives it.
 */
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.UI;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostEntryStrategicAssetView : OutpostEntryUiElement
    {
        [SerializeField]
        private SpecialActionProxyUI _view;
        [SerializeField]
        private BoolTarget _anyAsset;

        protected override void SetUp(OutpostEntry instance)
        {
            SpecialActionProxy asset = instance?.Asset;

            // False for a null entry and for an entry without an asset, and the view is then given
            // null.
            _anyAsset.SafeSetValue(asset != null);
            _view.SetInstance(asset);
        }
    }
}
