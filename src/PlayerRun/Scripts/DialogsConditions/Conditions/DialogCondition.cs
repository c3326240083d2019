/*
 * Base for dialog conditions: IsValid recomputes on every read unless a subclass overrides it.
 */
namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public abstract class DialogCondition : RentetorScriptableObject
    {
        internal protected virtual bool IsValid => Compute();

        protected abstract bool Compute();
    }
}
