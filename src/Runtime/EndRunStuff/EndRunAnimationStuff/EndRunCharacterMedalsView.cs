/*
 * Shows a character's medal count taken from the end-run context, or 0 when there is no sheet. It
 * refreshes whenever the context signals an update and once immediately when registration turns
 * on.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.EndRun
{
	[AddComponentMenu("MetalSlug/EndRun/EndRunCharacterMedalsView")]
	internal class EndRunCharacterMedalsView : CharacterSheetUiElement
	{
		[SerializeField] private EndRunContext _context = null;
		[SerializeField] private IntTarget _medals = null;

		private System.Action _onChangeCallback = null;
		/// <summary>
		/// Cached so the same delegate instance is used to register and unregister.
		/// </summary>
		private System.Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);

		protected override void SetUp(CharacterSheet sheet)
		{
			if (sheet.IsNull())
			{
				_medals.SafeSetValue(0);
				return;
			}
			var data = _context[sheet];
			_medals.SafeSetValue(data.MedalsCount);
		}

		protected override void AdditionnalRegister(bool toggle)
		{
			base.AdditionnalRegister(toggle);
			_context.RegisterUpdateCallback(OnChangeCallback, toggle);
			if (!toggle)
				return;
			UpdateCount();
		}

		private void OnChange()
		{
			UpdateCount();
		}

		private void UpdateCount()
		{
			SetInstance(Current);
		}
	}
}
