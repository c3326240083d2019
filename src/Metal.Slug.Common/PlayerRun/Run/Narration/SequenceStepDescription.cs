using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	public class SequenceCurrentStepDescription : SequenceUiElement
	{
		[SerializeField] LocalizeStringValueTarget _text;
		[SerializeField] List<SequenceTextTable> _tables;

		protected override void SetUp(SequenceContext instance)
		{
			// stepDescriptionIndex selects the table. Any missing piece clears the text so no
			// stale description stays.
			if(instance == null || instance.sheet.IsNull() || !_tables.TryGet(instance.stepDescriptionIndex, out SequenceTextTable table) ||
				table.IsNull() || !table.TryGetValue(instance.sheet, out var handler))
			{
				_text.SafeSetValueIfChange(null);
				return;
			}
			
			_text.SafeSetValueIfChange(handler);
		}
	}
}
