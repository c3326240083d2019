using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	public class SequenceCurrentStepText : SequenceUiElement
	{
		[SerializeField] LocalizedStringHandler _localizedText;
		[SerializeField] LocalizeVariableDescription _currentDescription;
		[SerializeField] LocalizeVariableDescription _countDescription;
		[SerializeField] StringTarget _text;

		IntVariable _currentVar;
		/// <summary>
		/// Created once and reused on every SetUp.
		/// </summary>
		IntVariable CurrentVar => _currentVar ??= new IntVariable();
		IntVariable _countVar;
		IntVariable CountVar => _countVar ??= new IntVariable();

		protected override void SetUp(SequenceContext instance)
		{
			if(instance == null)
			{
				_text.SafeSetValueIfChange(null);
				return;
			}
			
			CurrentVar.Value = instance.currentStep;
			CountVar.Value = instance.maxStep;
			// Values are set under their smart keys before formatting, so the string shows the
			// current step and count.
			_localizedText[_currentDescription.SmartKey] = CurrentVar;
			_localizedText[_countDescription.SmartKey] = CountVar;
			string value = _localizedText.GetLocalizedString(false);
			_text.SafeSetValueIfChange(value);
		}
	}
}
