/*
 * Matches the region index of the strategic map's latest node against _regionIndex. In after-boss
 * mode the latest node must be a boss; otherwise the visited count must exactly equal
 * _missionCount.
 */
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using UnityEngine;


namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "IntermissionViewCountDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/IntermissionViewCountDialogCondition")]
    internal class IntermissionDialogCondition : DialogCondition
    {
        [SerializeField]
        private StrategicMapContext _context = null;
        [SerializeField]
        private int _regionIndex = 0;
        [SerializeField]
        private bool _afterBoss = true;
        [SerializeField]
        private int _missionCount = 0;

        protected override bool Compute()
        {
            int latestIndex = _context.LatestNodeRegionIndex;
            // A negative index is treated as having no latest node to match, so the result is
            // false.
            if (latestIndex < 0)
                return false;
            if (_afterBoss)
            {
                if (!_context.LatestNodeIsBoss)
                    return false;
               return latestIndex == _regionIndex;
            }

            int count = _context.VisitedCount;
            // This is exact equality, so with _missionCount 2 the condition holds at two visited
            // nodes but not at three.
            return latestIndex == _regionIndex && count == _missionCount;
        }
    }
}
