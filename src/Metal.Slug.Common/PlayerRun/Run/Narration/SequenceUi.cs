using Rentetor.Tools.GUI;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	public class SequenceIsNull : SequenceUiElement
	{
		[SerializeField] BoolTarget _isNull;

		protected override void SetUp(SequenceContext instance)
		{
			// A context without a sheet also counts as null.
			bool isNull = instance == null || instance.sheet.IsNull();
			_isNull.SafeSetValueIfChange(isNull);
		}
	}
	
	public class SequenceText : SequenceUiElement
	{
		[SerializeField] SequenceTextTable _table;
		[SerializeField] LocalizeStringValueTarget _text;

		protected override void SetUp(SequenceContext instance)
		{
			// Clears the text whenever the sheet has no entry in the table.
			if(instance == null || instance.sheet.IsNull() || _table.IsNull() || !_table.TryGetValue(instance.sheet, out var handler))
			{
				_text.SafeSetValueIfChange(null);
				return;
			}
			
			_text.SafeSetValueIfChange(handler);
		}
	}
	
	public class SequenceUi : SelectableUI<SequenceContext, SequenceReference, SequenceUiElement>
	{
		 
	}

	/// <summary>
	/// Base for elements that rebuild from a SequenceContext in SetUp.
	/// </summary>
	public abstract class SequenceUiElement : SelectableUiElement<SequenceContext>
	{
		 
	}
}
