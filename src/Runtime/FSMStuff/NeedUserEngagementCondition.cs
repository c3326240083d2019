/*
 * FSM condition asset that holds whenever the platform's user engagement manager reports that user
 * engagement is needed, queried on every call.
 */
using UnityEngine;

namespace Rentetor.Tools.FSM
{
    [CreateAssetMenu(fileName = "NeedUserEngagementCondition", menuName = "Rentetor/FSM/NeedUserEngagementCondition")]
    public class NeedUserEngagementCondition : FsmCondition
    {
        public override bool IsValid()
        {
            return Seaven.PlatformManager.Instance.GetUserEngagementManager().NeedUserEngagement();
        }
    }
}
