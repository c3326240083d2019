/*
 * FSM condition asset that holds whenever the platform manager reports that an auto start was
 * requested, checked on every IsValid call.
 */
using UnityEngine;

namespace Rentetor.Tools.FSM
{
    [CreateAssetMenu(fileName = "AutoStartRequestedCondition", menuName = "Rentetor/FSM/AutoStartRequestedCondition")]
    public class AutoStartRequestedCondition : FsmCondition
    {
        public override bool IsValid()
        {
            return Seaven.PlatformManager.Instance.AutoStartRequested();
        }
    }
}
