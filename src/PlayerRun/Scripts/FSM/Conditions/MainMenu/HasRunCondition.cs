/*
 * FSM condition that is true when the save holds a run, unless overrideForNewRun is set.
 */
using Rentetor.Tools.FSM;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = nameof(HasRunCondition), menuName = "MetalSlug/PlayerRun/" + nameof(HasRunCondition))]
    internal class HasRunCondition : FsmCondition
	{
        #region Fields
        [SerializeField]
        private PlayerSave _save = default;
        #endregion

        #region Properties
        /// <summary>
        /// Not serialized, so it is kept only in memory. ConfirmEraseRunController sets it and
        /// NewGameTransition clears it.
        /// </summary>
        [NonSerialized]
        public bool overrideForNewRun = false;
        #endregion

        #region Main
        public override bool IsValid()
        {
            return !overrideForNewRun && _save.HasRun;
        }
        #endregion
    }
}
