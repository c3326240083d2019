/*
 * Lets this state activate on its own whenever the defeat-Morden objective reports that the next
 * phase can be activated.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class JupiterKingNextPhaseActivator : StateActivator
    {
        [SerializeField] private DefeatMordenObjective _defeatMorden;
        
        protected override bool TryAutomaticActivation()
        {
            return _defeatMorden.CanActivateNextPhase();
        }
    }
}
