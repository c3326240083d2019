/*
 * Passes through whether the strategic map's latest node is a miniboss node, read live each time.
 */
using Rentetor.ValleLia.StrategicMap;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class OnMinibossMissionNode : DialogCondition
    {
        [SerializeField] private StrategicMapContext _context = null;

        protected override bool Compute()
        {
            return _context.LatestNodeIsMiniBoss;
        }
    }
}
