/*
 * Base asset for a reroll action; subclasses supply Perform and may override Valid, which
 * otherwise always returns true.
 */
using Rentetor.Tools;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public abstract class RerollImplementation : RentetorScriptableObject
    {
        public abstract void Perform();
        public virtual bool Valid()
        {
            return true;
        }
    }
}
