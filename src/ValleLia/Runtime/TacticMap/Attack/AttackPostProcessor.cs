namespace Rentetor.ValleLia.TacticMap.Attack
{
    /// <summary>A step the tactic map runs after an attack.</summary>
    public abstract class AttackPostProcessor : ContextPostProcessor<AttackContext>
    {
    }
}
