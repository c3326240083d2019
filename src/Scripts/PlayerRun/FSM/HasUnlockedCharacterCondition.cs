/*
 * FSM condition that passes only when the unlocked-characters list asset is assigned and holds at
 * least one character.
 */
#region Usings

using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

#endregion

namespace Rentetor.ValleLia.PlayerRun
{
	[CreateAssetMenu(
		fileName = "HasUnlockedCharacterCondition",
		menuName = "ValleLia/Team Selection/Flow/HasUnlockedCharacterCondition"
	)]
	internal class HasUnlockedCharacterCondition : FsmCondition
	{
		[SerializeField] private CharacterList _unlockedCharacters;

		#region FsmCondition implementation

		public override bool IsValid()
		{
			// A missing list asset counts as invalid rather than throwing, so an unconfigured
			// asset simply keeps the transition closed.
			return _unlockedCharacters.IsNotNull() && _unlockedCharacters.GetValue.IsNullOrEmpty() == false;
		}

		#endregion
	}
}
