/*
 * Passes while the flow manager's current tactic map holds the configured boss, and a missing flow
 * manager or map gives false.
 */
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	internal class FightBossCondition : SavableDialogCondition
	{
		[Header("Boss Condition")]
		[SerializeField]
		private TacticMapFlowManager _flow = null;

		[SerializeField]
		private BossSheet _boss = null;

		protected override bool Compute()
		{
			return _flow.IsNotNull() && _flow.TacticMap is not null && _flow.TacticMap.HasBoss(_boss);
		}
	}
}
