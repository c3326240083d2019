/*
 * Lets a dialog play only while the narration save has not marked it read. The general Compute
 * always passes, so the per-dialog id check decides.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = "UniqueDialogCondition" , menuName = "ValleLia/PlayerRun/Narration/Conditions/UniqueDialogCondition")]
	internal class UniqueDialogCondition : DialogCondition , IDialogIdCondition
	{
		[SerializeField] private NarrationSaveData _save = null;

		protected override bool Compute() => true;

		bool IDialogIdCondition.IsValid(string dialogId)
		{
			return !_save.IsDialogReaded(dialogId , out _);
		}
	}
}
