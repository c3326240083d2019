using Rentetor.ValleLia.TacticMap.Narration;

namespace Rentetor.ValleLia.Bosses
{
    /// <summary>Margaret's lines during a boss fight, said only while the fight's rule allows them.</summary>
    public abstract class BossMargaretReaction : MargaretReaction
    {
        protected abstract override bool IsValid();
    }
}
