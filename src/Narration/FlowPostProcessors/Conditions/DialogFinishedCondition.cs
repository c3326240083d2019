/*
 * An FSM condition that becomes valid when the shared dialog context has no next line left to
 * show.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "DialogFinishedCondition", menuName = "MetalSlug/PlayerRun/Narration/DialogFinishedCondition")]
    internal class DialogFinishedCondition : FsmCondition
    {
        [SerializeField] private DialogContext _dialog;

        public override bool IsValid()
        {
            return !_dialog.HasNextLine;
        }
    }
}
