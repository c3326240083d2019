namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A step the tactic map runs after a special action is used.</summary>
    public abstract class SpecialActionPostProcessor : ContextPostProcessor<SAContext>
    {
    }
}
