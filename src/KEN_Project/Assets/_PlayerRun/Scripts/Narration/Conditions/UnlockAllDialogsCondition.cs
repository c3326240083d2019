/*
 * Passes only when every dialog in the story-arcs table has a condition that evaluates true.
 * Dialogs without a condition are skipped, and an empty table passes.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	internal class UnlockAllDialogsCondition : SavableDialogCondition
	{
		[SerializeField] private CharacterStoryArcsTable _storyArcs = null;
		protected override bool Compute()
		{
			using(_storyArcs.PoolAllDialogs(out var list))
			{
				foreach(var dialog in list)
				{
					if(dialog.condition != null && !dialog.condition.Evaluate()) return false;
				}
				return true;
			}
		}
	}
}
