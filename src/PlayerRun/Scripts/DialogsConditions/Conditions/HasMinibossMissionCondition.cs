/*
 * Checks whether the strategic map offers any of the table's miniboss missions. Optionally, it
 * first fails if any of them is already among the campaign's won missions.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class HasMinibossMissionCondition : DialogCondition
    {
        [SerializeField] private MissionsTable _missions = null;
        [SerializeField] private StrategicMapContext _context = null;
        [SerializeField] private bool _requireNotBeatenYet = false;
        [SerializeField] private CampaignRunData _campaign = null;

        protected override bool Compute()
        {
            // The miniboss list stays pooled for the whole method because both the won-check and
            // the map check read it.
            using (_missions.PoolMiniboss(out var miniBosss))
            {
                if (_requireNotBeatenYet)
                {
                    using (_campaign.PoolMissionsWin(out var missions))
                    using (miniBosss.PoolIds(out var ids))
                    {
                        // A single miniboss already won blocks the condition when
                        // _requireNotBeatenYet is set.
                        if (missions.ContainsAny(ids))
                            return false;
                    }
                }

                return _context.HasAnyMission(miniBosss);
            }
        }
    }
}
