using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	public class SequenceCurrentStepBar : SequenceUiElement
	{
		[SerializeField] RectTransform _ratioBar;
		[SerializeField] BoolTarget _isEmpty;
		[SerializeField] BoolTarget _isFull;

		/// <summary>
		/// A null context shows an empty bar.
		/// </summary>
		protected override void SetUp(SequenceContext instance)
		{
			if(instance == null)
			{
				_isEmpty.SafeSetValue(true);
				_isFull.SafeSetValue(false);
				_ratioBar.SafeSetAnchorMax(new Vector2(0, 1));
				return;
			}
			
			// Example: currentStep 1 and maxStep 3 give 0.33, filling a third of the bar.
			float ratio = (float)instance.currentStep / instance.maxStep;
			ratio = Mathf.Clamp01(ratio);
			_isEmpty.SafeSetValue(ratio <= 0);
			_isFull.SafeSetValue(ratio >= 1);
			_ratioBar.SafeSetAnchorMax(new Vector2(ratio, 1));
		}
	}
}
