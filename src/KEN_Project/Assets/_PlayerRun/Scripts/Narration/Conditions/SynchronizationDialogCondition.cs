/*
 * Decides whether this turn's synchronized attacks add up to a threshold. Compute first needs
 * every required player to be a unit in the player party, then sums a score over each sync in
 * UnitsTrackedData for this turn. Syncs with fewer than two attackers, or whose first attacker is
 * not an allowed trigger, score nothing. The score per sync is either the extra attackers or the
 * count of required participants involved.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = "SynchronizationDialogCondition" , menuName = "ValleLia/PlayerRun/Narration/Conditions/SynchronizationDialogCondition")]
	internal class SynchronizationDialogCondition : SavableDialogCondition , ICharacterOwner
	{
		/// <summary>
		/// Party used to resolve attacker ids to character instances and to check that the required
		/// players are present.
		/// </summary>
		[SerializeField] private CharacterParty	_playerParty	= null;
		[SerializeField] private UnitsTrackedData	_unitsData		= null;
		[Header("Conditions")]
		[SerializeField] private List<CharacterSheet>	_requiredPlayers		= null;
		[SerializeField] private List<CharacterSheet>	_requiredTriggers		= null;
		/// <summary>
		/// Chooses how GetValue scores a sync: the number of extra attackers, or the required
		/// participants found among them.
		/// </summary>
		[SerializeField] private EConditionType			_condition;
		[SerializeField] private EParticipants			_participants		= EParticipants.All;
		[SerializeField] private List<CharacterSheet>	_requiredParticipants	= null;
		/// <summary>
		/// Threshold compared with the summed score using &gt;=, so a value of 0 passes whenever
		/// the team check passes.
		/// </summary>
		[SerializeField] private int					_value;

		protected override bool Compute()
		{
			if(!Team()) return false;

			using(_unitsData.PoolSyncsThisTurn(out List<SSync> list))
			{
				int value = 0;
				foreach (SSync sync in list)
				{
					value += GetValue(sync);
				}
				// Example: with CountThisTurn, syncs of 3 and 2 attackers score 2 + 1 = 3, which
				// meets a threshold of 3.
				return value >= _value;
			}
		}

		/// <summary>
		/// Treats the first required player as this condition's owner.
		/// </summary>
		public CharacterSheet GetOwner() => _requiredPlayers.SafeGet(0);

		/// <summary>
		/// An empty required-player list passes.
		/// </summary>
		private bool Team()
		{
			foreach(CharacterSheet player in _requiredPlayers)
			{
				if(!_playerParty.TryGetUnit(player , out _)) return false;
			}
			return true;
		}

		private int GetValue(SSync sync)
		{
			if(!Valid(sync)) return 0;

			switch (_condition)
			{
				case EConditionType.CountThisTurn:
					// Attackers beyond the first, e.g. 4 attackers score 3.
					return sync.attackers.Count-1;
				case EConditionType.Participants: default:
					ValidParticipants(sync , out int value);
					return value;
			}
		}

		private bool Valid(SSync sync)
		{
			// A sync needs at least two attackers, and its first attacker must be an allowed
			// trigger.
			if (sync.attackers.IsNullOrEmpty() || sync.attackers.Count == 1 || !ValidTriggers(sync)) return false;

			switch (_condition)
			{
				case EConditionType.CountThisTurn: break;
				case EConditionType.Participants:
				{
					return ValidParticipants(sync , out _);
				}
			}
			return true;
		}

		/// <summary>
		/// The trigger is attackers[0]; if no triggers are listed, any first attacker is allowed.
		/// </summary>
		private bool ValidTriggers(SSync sync)
		{
			if(_requiredTriggers.IsNullOrEmpty()) return true;

			return _playerParty.TryGetInstance(sync.attackers[0] , out CharacterInstance trigger) && _requiredTriggers.Contains(trigger.Sheet);
		}

		/// <summary>
		/// With no required participants this returns true but scores 0, so Participants mode then
		/// adds nothing to the sum.
		/// </summary>
		private bool ValidParticipants(SSync sync , out int value)
		{
			if(_requiredParticipants.IsNullOrEmpty())
			{
				value = 0;
				return true;
			}
			
			using(_requiredParticipants.Pool(out List<CharacterSheet> tracker))
			{
				foreach (string id in sync.attackers)
				{
					// Ids that the party cannot resolve are ignored.
					if(_playerParty.TryGetInstance(id , out CharacterInstance instance))
					{
						tracker.Remove(instance.Sheet);
					}
				}
				
				switch (_participants)
				{
					case EParticipants.Any:
						// Counts required participants that were matched, e.g. 3 required and 1
						// left in tracker gives 2.
						value = _requiredParticipants.Count - tracker.Count;
						break;
					case EParticipants.All: default:
						// Scores 1 only when every required participant was found.
						value = tracker.Count == 0 ? 1 : 0;
						break;
				}
				return value > 0;
			}
		}

		private enum EConditionType
		{
			CountThisTurn,
			Participants
		}
		private enum EParticipants
		{
			All,
			Any,
		}
	}
}
