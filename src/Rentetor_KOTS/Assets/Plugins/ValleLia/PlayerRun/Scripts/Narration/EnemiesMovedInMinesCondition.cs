/*
 * A dialog condition that needs every listed sheet in the party and a tracked count of enemies
 * moved into mines that reaches _value. An empty sheet list leaves only the count check.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = nameof(EnemiesMovedInMinesCondition), menuName = "MetalSlug/PlayerRun/Narration/Conditions/" + nameof(EnemiesMovedInMinesCondition))]
	internal class EnemiesMovedInMinesCondition : SavableDialogCondition
	{
		[SerializeField]
		private CharacterParty _playerParty = null;

		[SerializeField]
		private List<CharacterSheet> _sheets = null;

		[SerializeField]
		private UnitsTrackedData _unitsData = null;

		[SerializeField]
		private int _value = 3;

		protected override bool Compute()
		{
			foreach (CharacterSheet sheet in _sheets)
			{
				if (_playerParty.TryGetUnit(sheet, out CharacterInstance instance) == false)
					return false;
			}

			// With the default of 3, a tracked count of 3 or more passes.
			return _unitsData.EnemiesMovedInMine >= _value;
		}
	}
}
