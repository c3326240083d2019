/*
 * Shows how many uses the macro data allows for the selected reroll.
 */
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public class RerollMaxUsesView : RerollUiElement
    {
        [SerializeField] 
        private MacroData _macro;
        [SerializeField] 
        private IntTarget _maxUses;

        protected override void SetUp(Reroll instance)
        {
            // When either the reroll or the macro data is missing, the view falls back to 0
            // instead of reading from a null source.
            if (instance.IsNull() || _macro.IsNull())
            {
                _maxUses.SafeSetValueIfChange(0);
                return;
            }

            int maxUses = _macro.RerollMaxUses(instance);
            _maxUses.SafeSetValueIfChange(maxUses);
        }
    }
}
