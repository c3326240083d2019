/*
 * A dialog condition that needs every listed sheet in the party and then reads the tracked
 * special-action moves from UnitsTrackedData. DistinctTargetsMoved mode compares the number of
 * distinct moved targets with _value. SingleTargetDistance mode compares the largest value
 * returned for any target. Both pooled collections are released when the using block ends.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = nameof(MoveUnitsCondition), menuName = "MetalSlug/PlayerRun/Narration/Conditions/" + nameof(MoveUnitsCondition))]
	internal class MoveUnitsCondition : SavableDialogCondition
	{
		enum ECondition : int
		{
			DistinctTargetsMoved,
			SingleTargetDistance
		}

		[SerializeField]
		private int _value = 3;

		[SerializeField]
		private CharacterParty _playerParty = null;

		[SerializeField]
		private List<CharacterSheet> _sheets = null;

		[SerializeField]
		private UnitsTrackedData _unitsData = null;

		[SerializeField]
		private ECondition _condition = ECondition.DistinctTargetsMoved;

		protected override bool Compute()
		{
			foreach (CharacterSheet sheet in _sheets)
			{
				if (_playerParty.TryGetUnit(sheet, out CharacterInstance instance) == false)
					return false;
			}

			using (_unitsData.PoolUnitsMoved(out List<SSpecialActionMove> moveDatas))
			using (PoolableDictionary<string, int>.Pool(out Dictionary<string, int> movedUnitByDistance))
			{
				int totalMaxDistance = 0;

				foreach (SSpecialActionMove data in moveDatas)
				{
					// The dictionary is keyed by target, so its Count is the number of distinct
					// targets moved. The value AddInt returns for each move is folded into the
					// running maximum.
					int distance = movedUnitByDistance.AddInt(data.target, data.distanceMoved);
					totalMaxDistance = Mathf.Max(totalMaxDistance, distance);
				}

				switch (_condition)
				{
					case ECondition.DistinctTargetsMoved:
						return movedUnitByDistance.Count >= _value;
					case ECondition.SingleTargetDistance:
					default:
						// Unknown modes are handled like SingleTargetDistance.
						return totalMaxDistance >= _value;
				}
			}
		}
	}
}
