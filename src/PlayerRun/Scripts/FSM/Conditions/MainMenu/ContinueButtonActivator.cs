/*
 * Button activator that adds one requirement to the base check: the player save must hold a run.
 * The base check runs first, and if it fails the save is not read.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ContinueButtonActivator : LButtonStateActivator
	{
        #region Fields
        [SerializeField]
        private PlayerSave _save = default;
        #endregion

        #region Main
        protected override bool AdditionalCheckForCanBeActivated()
        {
            return base.AdditionalCheckForCanBeActivated()
                && _save.HasRun;
        }
        #endregion
    }
}
