/*
 * Forwards each weapon context to another weapon view, doing nothing when none is assigned.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class WeaponDataProxyView : WeaponDataUiElement
    {
        [SerializeField] private WeaponDataView _view = null;

        protected override void SetUp(WeaponDataContext context) => _view.Safe()?.SetInstance(context);
    }
}
