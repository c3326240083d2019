using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// Condition to verify whether the player can activate Jupiter King's next phase state.
    /// </summary>
    [CreateAssetMenu(fileName = "JupiterKingNextPhaseCondition",
        menuName = "MetalSlug/PlayerRun/TacticMap/JupiterKingNextPhaseCondition")]
    public class JupiterKingNextPhaseCondition : FsmCondition
    {
        [SerializeField] private DefeatMordenObjective _defeatMorden;
        
        /// <summary>
        /// Uses the same check as JupiterKingNextPhaseActivator, so this condition and the
        /// automatic activation always agree.
        /// </summary>
        public override bool IsValid()
        {
            return _defeatMorden.CanActivateNextPhase();
        }
    }
}
