/*
 * An FSM condition that is valid when the shared dialog context currently holds a dialog, so the
 * flow can branch on it.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "HasDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/HasDialogCondition")]
    internal class HasDialogCondition : FsmCondition
    {
        [SerializeField] private DialogContext _dialog;

        public override bool IsValid()
        {
            return _dialog.HasDialog;
        }
    }
}
