/*
 * Exposes a DialogCondition as an FSM condition; no condition assigned counts as false.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	public class FsmDialogCondition : FsmCondition
	{
		[SerializeField] private DialogCondition _condition = null;
		
		public override bool IsValid()
		{
			if(_condition.IsNull()) return false;
			return _condition.IsValid;
		}
	}
}
