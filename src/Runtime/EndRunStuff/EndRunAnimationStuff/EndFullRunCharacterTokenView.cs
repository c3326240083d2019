/*
 * Computes a character's end-of-run tokens: medal tokens are the medal count times a conversion
 * ratio, and boss tokens come from each completed region where the character was alive when the
 * boss died. The total is the sum of the two. The values are recomputed when the run context
 * updates or the region list changes, and once more as soon as listening starts.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.EndRun
{
	internal class EndFullRunCharacterTokenView : CharacterSheetUiElement
	{
		[SerializeField] private EndRunContext _context = null;
		[SerializeField] private RegionSheetList _regionSheet = null;
		[SerializeField] private IntValueRef _medal2TokenConvertRatio = null;

		[SerializeField] private IntTarget _bossTokens = null;
		[SerializeField] private IntTarget _medalTokens = null;
		[SerializeField] private IntTarget _totalTokens = null;

		private System.Action _onChangeCallback = null;
		/// <summary>
		/// The delegate is created once and cached, so registering and unregistering pass the same
		/// instance and no new delegate is allocated per call.
		/// </summary>
		private System.Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);

		protected override void SetUp(CharacterSheet sheet)
		{
			if (sheet.IsNull())
			{
				_bossTokens.SafeSetValue(0);
				_medalTokens.SafeSetValue(0);
				_totalTokens.SafeSetValue(0);
				return;
			}

			int completedRegionCount = _context.CompletedRegionCount;
			var data = _context[sheet];
			// The ratio falls back to 1, so medals convert one to one. Example: 3 medals at ratio
			// 2 give 6 medal tokens.
			int medal2TokenConvertRatio = _medal2TokenConvertRatio.SafeGetOrDefault(1);

			int medalTokens = data.MedalsCount * medal2TokenConvertRatio;
			_medalTokens.SafeSetValue(medalTokens);
			int bossTokens = 0;
			for (int i = 0; i < completedRegionCount; i++)
			{
				// Entries missing from the region list are skipped. Example: with 2 completed
				// regions, survived region 0 (5 tokens) and died in region 1, boss tokens are 5
				// and the total is 6 + 5 = 11.
				RegionSheet region = _regionSheet.SafeGetValue().SafeGet(i);
				if (region.IsNull())
					continue;

				if (data[i].WasAliveWhenBossDie) //Won't be able to kept if the fall and revive in the last region
				{
					bossTokens += region.TokenBossKill;
				}
			}

			_bossTokens.SafeSetValue(bossTokens);
			_totalTokens.SafeSetValue(medalTokens + bossTokens);
		}

		protected override void AdditionnalRegister(bool toggle)
		{
			base.AdditionnalRegister(toggle);
			_context.RegisterUpdateCallback(OnChangeCallback, toggle);
			_regionSheet.Listen(this, OnChangeCallback, toggle);

			// Unregistering stops here. Registering refreshes right away so the counts never wait
			// for the first change.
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
