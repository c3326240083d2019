/*
 * Sets a bool target to whether the character was alive when the boss of one region died. The
 * region comes from an index getter that defaults to 0. The value refreshes on context updates, on
 * index changes, and once on registration.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.EndRun
{
	[AddComponentMenu("MetalSlug/EndRun/EndRunRegionCharacterSurviveView")]
	internal class EndRunRegionCharacterSurviveView : CharacterSheetUiElement
	{
		[SerializeField] private EndRunContext _context = null;
		[SerializeField] private IntTargetGetter _regionIndex = null;

		[SerializeField] private BoolTarget _hasSurvive = null;

		private System.Action<int> _onIndexChangeCallback = null;
		/// <summary>
		/// Adapts the int-typed index notification to the parameterless refresh; the new index is
		/// ignored because SetUp reads the getter again.
		/// </summary>
		private System.Action<int> OnIndexChangeCallback => _onIndexChangeCallback ?? (_onIndexChangeCallback = OnIndexChange);
		private System.Action _onChangeCallback = null;
		private System.Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);

		protected override void SetUp(CharacterSheet sheet)
		{
			if (sheet.IsNull())
				return;
			int regionIndex = _regionIndex.SafeGetValue(0);
			// A negative index, or a null sheet, leaves the target at its previous value instead
			// of resetting it.
			if (regionIndex < 0)
				return;
			var data = _context[sheet, regionIndex];
			_hasSurvive.SafeSetValue(data.WasAliveWhenBossDie);
		}

		protected override void AdditionnalRegister(bool toggle)
		{
			base.AdditionnalRegister(toggle);
			_context.RegisterUpdateCallback(OnChangeCallback, toggle);
			_regionIndex.SafeRegister(this, OnIndexChangeCallback, toggle);
			if (!toggle)
				return;
			UpdateCount();
		}

		private void OnIndexChange(int regionIndex)
		{
			OnChange();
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
