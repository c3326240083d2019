using UnityEngine;

namespace Rentetor.Tools.Tutorials
{
    /// <summary>One condition of a tutorial, computed from the game's state each time its screen evaluates it.</summary>
    public abstract class TutorialCondition : RentetorScriptableObject
    {
        public bool IsValid => Compute();

        protected abstract bool Compute();
    }
}
