/*
 * Mirrors whether an outpost entry is valid into a bool target, and shows false when no entry is
 * set.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostEntryIsValidView : OutpostEntryUiElement
    {
        [SerializeField]
        private BoolTarget _target;

        protected override void SetUp(OutpostEntry instance)
        {
            _target.SafeSetValue(instance?.IsValid ?? false);
        }
    }
}
