/*
 * Savable conditions latch: Evaluate runs Compute only until it first returns true, then keeps
 * that result. IsValid is sealed to return the stored flags, so reading it never computes. Restore
 * sets the flag from saved data, Validate forces it to true, and the asset name serves as the
 * unique id.
 */
using Rentetor.Tools;
using Seaven;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public abstract class SavableDialogCondition : DialogCondition, IUniqueId
    {
        [SerializeField]
        private SeavenAchievement _achievementData = null;
        
        private bool _isValid = false;
        private bool _forceValid = false;
        public SeavenAchievement AchievementData => _achievementData;
        /// <summary>
        /// The id is the asset name, so renaming an asset changes its id.
        /// </summary>
        public string UniqueId => base.name;
        protected internal sealed override bool IsValid => _isValid || _forceValid;

        public bool Evaluate()
        {
            // Once latched, the condition stays true without calling Compute again.
            if (IsValid)
                return true;
            
            bool result = Compute();

            if (result)
            {
                Debug.Log($"Condition <color=yellow>{ToString()}</color> has been validated!", this);
                SetValid();
            }

            return result;
        }

        /// <summary>
        /// Restore can also clear the flag, which lets Compute run again on the next Evaluate.
        /// </summary>
        internal void Restore(bool valid) => SetValid(valid);
        public bool Valid => IsValid;
        internal void Validate() => SetValid();
        
        private void SetValid(bool isValid = true) => _isValid = isValid;
    }
}
