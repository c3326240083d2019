/*
 * Decides whether the outpost opens. It always opens when _alwaysTrue is set. Otherwise it opens
 * only after a boss node, and then unless the current region is found and marked to skip the
 * outpost.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
[CreateAssetMenu(fileName = "OpenOutpostCondition", menuName = "MetalSlug/PlayerRun/Outpost/OpenOutpostCondition")]
internal class OpenOutpostCondition : FsmCondition
{
    [SerializeField] private StrategicMapContext _strategicMap;
    [SerializeField] private CampaignRunData _campaignRun;
    [SerializeField] private bool _alwaysTrue;

    public override bool IsValid()
    {
        if (_alwaysTrue)
            return true;

        if (!_strategicMap.LatestNodeIsBoss)
            return false;

        return !_campaignRun.TryGetCurrentRegion(out var region) || !region.SkipOutpost;
    }
}
}
