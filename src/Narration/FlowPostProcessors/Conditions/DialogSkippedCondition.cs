/*
 * An FSM condition that is valid while the shared dialog context reports its dialog as skipped.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class DialogSkippedCondition : FsmCondition
    {
        [SerializeField] private DialogContext _dialog;
        
        public override bool IsValid()
        {
            return _dialog.Skipped;
        }
    }
}
