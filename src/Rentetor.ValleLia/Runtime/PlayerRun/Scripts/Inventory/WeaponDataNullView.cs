/*
 * Fades between the normal group and the empty-slot group and reports emptiness. A context without
 * a sheet counts the same as no context.
 */
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataNullView : WeaponDataUiElement
    {
        [SerializeField] CanvasFade _mainGroup;
        [SerializeField] CanvasFade _nullInstanceGroup;
        [SerializeField] BoolTarget _isEmptyTarget;

        protected override void SetUp(WeaponDataContext context)
        {
            var isNull = context?.sheet == null;
            _mainGroup.SafeFade(!isNull);
            _nullInstanceGroup.SafeFade(isNull);
            _isEmptyTarget.SafeSetValue(isNull);
        }
    }
}
