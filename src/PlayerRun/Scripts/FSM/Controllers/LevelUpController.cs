/*
 * Controls the level-up state. The validate button can be pressed only while an ability is
 * selected, and pressing it asks the state machine for the next state.
 */
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Abilities;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class LevelUpController : StateController
	{
		#region Fields
		[SerializeField]
		private LButton _validate = default;
		[SerializeField]
		private AbilityReference _selectedAbility = default;
		#endregion

		#region Main
		protected override void CleanUp()
		{ }


		protected override void Activate()
		{ }

		protected override void Deactivate()
		{ }

		protected override void UpdateController()
		{
			// Checked on every update, so when LevelUpTransition clears the selected ability the
			// button is disabled again.
			bool validabAbility = _selectedAbility.Object != null;
			_validate.IsInteractable = validabAbility;
		}

		protected override void AdditionalRegister(bool toggle)
		{
			_validate.Listen(RequestNextStateAction, toggle);
		}
        #endregion
    }
}
