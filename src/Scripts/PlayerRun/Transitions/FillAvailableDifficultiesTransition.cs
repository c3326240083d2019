/*
 * Transition that decides which difficulties the player can see and pick. It counts completed
 * difficulties from the start of the ordered list, stopping at the first one that is not
 * completed. Every difficulty up to and including the first uncompleted one is unlocked and
 * visible. The next difficulty is also visible, but locked, as a preview.
 */
#region Usings

using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Difficulty;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Stats;
using UnityEngine;

#endregion

namespace Rentetor.ValleLia.PlayerRun
{
	public class FillAvailableDifficultiesTransition : TransitionView
	{
		[Header("Lists")]
		[SerializeField] private DifficultySettingsList _allDifficulties;
		[SerializeField] private DifficultySettingsList _visibleDifficulties;
		[SerializeField] private DifficultySettingsList _unlockedDifficulties;
		[Header("Stats")]
		[SerializeField] private DifficultyStatTable _statsTable;
		[SerializeField] private List<Statistic> _completionStats;

		protected override IEnumerator GetRun()
		{
			List<DifficultySetting> visible = _visibleDifficulties.GetValue;
			visible.Clear();
			List<DifficultySetting> unlocked = _unlockedDifficulties.GetValue;
			unlocked.Clear();

			// After the loop, index is the number of leading completed difficulties. For example,
			// with four difficulties where only 0 and 1 are completed, index becomes 2.
			int index = 0;
			for (int i = 0; i < _allDifficulties.Count; i++)
			{
				if (IsCompleted(i) == false)
				{
					// Completion must be contiguous: if difficulty 1 is not completed, a completed
					// difficulty 2 is ignored.
					break;
				}

				index = i + 1;
			}

			// The bound is inclusive, so the first uncompleted difficulty is unlocked too. With
			// index 2, difficulties 0, 1 and 2 are unlocked, and with nothing completed only
			// difficulty 0 is.
			for (int i = 0; i <= index; i++)
			{
				DifficultySetting setting = _allDifficulties.Get(i);
				// Null results are skipped, including the slot past the end when every difficulty
				// is completed.
				if (setting.IsNotNull())
				{
					visible.Add(setting);
					unlocked.Add(setting);
				}
			}

			// This shows one more difficulty as locked. With index 2 that is difficulty 3; a null
			// or already listed entry is not added.
			visible.AddNotNullNoDuplicate(_allDifficulties.Get(index + 1));
			_visibleDifficulties.Set(visible);
			_unlockedDifficulties.Set(unlocked);

			yield break;
		}

		private bool IsCompleted(int index)
		{
			// An index outside the list gives a null setting, which counts as not completed.
			DifficultySetting setting = _allDifficulties.GetValue.SafeGetWithDefault(index);
			if (setting.IsNull())
			{
				return false;
			}

			// A difficulty counts as completed when any one of the configured statistics is
			// positive for it.
			foreach (Statistic statistic in _completionStats)
			{
				if (_statsTable.TryGetStat(setting, statistic, out int statCount) && statCount > 0)
				{
					return true;
				}
			}

			return false;
		}
	}
}
