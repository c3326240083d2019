using System.Collections;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.TacticMap.Flow
{
    /// <summary>A unit frees a prisoner: run as the action's transition, or called by another action with the unit and the prisoner.</summary>
    public abstract class BasePerformRescuePrisoner : TransitionView
    {
        public abstract IEnumerator Run(CharacterInstance unit, PrisonerInstance prisoner, bool unitAnims);
    }
}
