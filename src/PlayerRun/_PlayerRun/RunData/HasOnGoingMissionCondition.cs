/*
 * Valid only when a save asset is assigned and holds a run, and a tactic map context is assigned
 * and reports an ongoing mission.
 */
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// Valid when player has an ongoing mission to complete.
    /// </summary>
    [CreateAssetMenu(fileName = "HasOnGoingMissionCondition",
        menuName = "MetalSlug/PlayerRun/TacticMap/HasOnGoingMissionCondition")]
    public class HasOnGoingMissionCondition : FsmCondition
    {
        [SerializeField] private PlayerSave _save;
        [SerializeField] private TacticMapContext _context;

        public override bool IsValid()
        {
            // Order matters: each null check guards the property read after it.
            return _save.IsNotNull() && _save.HasRun && _context != null && _context.HasOnGoingMission;
        }
    }
}
