/*
 * Passes through whether the strategic map's latest node is a narrative node. It is not savable,
 * so each read asks the context again.
 */
using Rentetor.ValleLia.StrategicMap;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{

    [CreateAssetMenu(fileName = "OnNarrativeMissionNode", menuName = "MetalSlug/PlayerRun/Narration/Conditions/OnNarrativeMissionNode")]
    internal class OnNarrativeMissionNode : DialogCondition
    {
        [SerializeField] private StrategicMapContext _context = null;

        protected override bool Compute()
        {
            return _context.LatestNodeIsNarrative;
        }
    }
}
