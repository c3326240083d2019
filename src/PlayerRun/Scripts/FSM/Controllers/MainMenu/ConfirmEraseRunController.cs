/*
 * Handles the confirmation to erase the current run. On validate it sets the shared
 * HasRunCondition override so the run reads as absent, then asks for the next state.
 */
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class ConfirmEraseRunController : StateController
	{
		#region Fields
		[SerializeField]
		private HasRunCondition _hasRun = default;
		[SerializeField]
		private LButton _validate = default;

		private Action _onValidateAction = null;
		#endregion

		#region Properties
		private Action OnValidateAction => _onValidateAction ?? (_onValidateAction = Validate);
		#endregion

		#region Initializers
		protected override void AdditionalRegister(bool toggle)
		{
			_validate.Listen(OnValidateAction, toggle);
		}
		#endregion

		#region Main
		protected override void Activate()
		{ }

		protected override void Deactivate()
		{ }

		protected override void CleanUp()
		{ }

		private void Validate()
		{
			// Set before the state request so that the condition already reports no run if it is
			// evaluated during that request.
			_hasRun.overrideForNewRun = true;
			TryRequestNextState();
		}
        #endregion
    }
}
