/*
 * Animates a character's experience gain in two bars: a target bar sweeps to the final amount
 * while the current bar fills toward it one level at a time, playing a level-up transition at each
 * threshold. SetUp draws the pre-gain state from the party save and XP table, then Run reads the
 * same data for Current. GetData builds a snapshot; TryNextLevel splits it into the slice that
 * fits the current level and the carry-over. The progress coroutines drive SetXP and SetTargetXP
 * with a fraction from 0 to 1.
 */
using System.Collections;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.FSM;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
	internal class GiveXPCharacterTransition : CharacterSheetUiElement
	{
		[UnityEngine.SerializeField]
		private PartySaveData _playerParty;

		[UnityEngine.SerializeField]
		private XpTable _xpTable;

		[UnityEngine.SerializeField]
		private Values.FloatValueRef _progressDelay;

		[UnityEngine.SerializeField]
		private Rentetor.Tools.GUI.CanvasFade _gainedFade;

		[UnityEngine.SerializeField]
		private Rentetor.Tools.ValueTarget.BoolTarget _hasGainedXP;

		[UnityEngine.SerializeField]
		private Rentetor.Tools.ValueTarget.IntTarget _gainedXP;

		[UnityEngine.SerializeField]
		private Rentetor.Tools.RentetorText _gainedXPText;

		[UnityEngine.SerializeField]
		private string _gainedXpFormat = "+{0} Exp";

		[UnityEngine.SerializeField]
		private Values.FloatValueRef _progressSpeed = new Values.FloatValueRef(0.5f);

		[UnityEngine.SerializeField]
		private Values.CurveValueRef _progressCurve;

		[UnityEngine.SerializeField]
		private Values.FloatValueRef _targetDelay = new Values.FloatValueRef(0f);

		[UnityEngine.SerializeField]
		private Rentetor.Tools.ValueTarget.FloatTarget _targetXPProgress;

		[UnityEngine.SerializeField]
		private Rentetor.Tools.ValueTarget.IntTarget _currentLevel;

		[UnityEngine.SerializeField]
		private Rentetor.Tools.ValueTarget.IntTarget _currentXP;

		[UnityEngine.SerializeField]
		private Rentetor.Tools.ValueTarget.IntTarget _requiredXP;

		[UnityEngine.SerializeField]
		private Rentetor.Tools.RentetorText _currentXPText;

		[UnityEngine.SerializeField]
		private string _currentXpFormat = "{0}/{1}";

		[UnityEngine.SerializeField]
		private Rentetor.Tools.ValueTarget.FloatTarget _currentXPProgress;

		[UnityEngine.SerializeField]
		private Rentetor.Tools.FSM.ResetableTransitionView _levelUp;

		private Rentetor.Helpers.Coroutines.WaitForRentetorCoroutine _levelUpRoutine;

		/// <summary>
		/// Shows the state before any gain: the gained label is hidden at once, both bars show
		/// xp/requiredXp, and the level-up transition is rewound.
		/// </summary>
		protected override void SetUp(CharacterSheet instance)
		{
			_gainedFade.SafeFadeImmediate(false);
			SGainedXpData target = GetData(instance);
			// The flag stays off at max level or with nothing gained, though the amount and text
			// are still filled in.
			_hasGainedXP.SafeSetValue(!target.isLevelMax && target.gainedXp > 0);
			_gainedXP.SafeSetValue(target.gainedXp);
			_gainedXPText.SafeSetText(System.String.Format(_gainedXpFormat, target.gainedXp));
			SetXP(target);
			SetTargetXP(target);
			_levelUp.Safe()?.ResetTransition();
		}

		internal System.Collections.IEnumerator Run()
		{
			yield return _gainedFade.FadeRoutine(true);
			yield return new Rentetor.Helpers.Coroutines.RentetorWaitForSeconds(_progressDelay.SafeGetOrDefault());
			SGainedXpData totalGained = GetData(Current),
			              remaining = totalGained;
			// The target bar animates across the whole gain in parallel; at the first level-up it
			// is stopped and snapped to the new level's full carry-over.
			var progressTargetRoutine = Rentetor.Helpers.Coroutines.CoroutineHelper.StartCoroutine(ProgressTargetXpRoutine(totalGained));
			yield return new Rentetor.Helpers.Coroutines.RentetorWaitForSeconds(_targetDelay);
			SGainedXpData target;
			// Example: 80/100 gaining 50 gives a slice of 20 ending in a level-up, then a
			// carry-over of 30 from xp 0; once no further level-up is reported, the loop ends with
			// target holding that last slice.
			while (TryNextLevel(remaining, out target, out remaining))
			{
				yield return ProgressXpRoutine(target);
				progressTargetRoutine.SafeStopIfRunning();
				LevelUp(remaining);
				SetTargetXP(remaining, 1);
			}

			// Fills the final slice that stays below the next level.
			yield return ProgressXpRoutine(target);
		}

		private SGainedXpData GetData(CharacterSheet sheet)
		{
			var index = _playerParty.GetCharacterIndex(sheet);
			// A sheet missing from the party gives an all-zero snapshot, so SetUp reports no gain.
			if (index < 0) return default(SGainedXpData);
			var gainedXp = _playerParty.GetXpGain(index);
			var totalXp = _playerParty.GetTotalXP(index);
			var level = _playerParty.GetLevel(index);
			var levelUp = _xpTable.CanLevelUp(level, totalXp + gainedXp, out var levelRequiredXp, out var isLevelMax);
			return new SGainedXpData
			{
				xp = totalXp,
				level = level,
				gainedXp = gainedXp,
				requiredXp = levelRequiredXp,
				isLevelMax = isLevelMax,
				levelUp = levelUp
			};
		}

		private bool TryNextLevel(SGainedXpData total, out SGainedXpData target, out SGainedXpData remaining)
		{
			target = new SGainedXpData
			{
				level = total.level,
				isLevelMax = total.isLevelMax,
				levelUp = total.levelUp,
				requiredXp = total.requiredXp,
				xp = total.xp,
				gainedXp = UnityEngine.Mathf.Min(total.requiredXp - total.xp, total.gainedXp)
			};
			if (!total.levelUp || total.isLevelMax)
			{
				remaining = new SGainedXpData
				{
					level = target.level,
					isLevelMax = target.isLevelMax,
					levelUp = target.levelUp,
					requiredXp = target.requiredXp,
					xp = total.xp + total.gainedXp,
					gainedXp = 0
				};
				return false;
			}

			// The carry-over starts the next level at xp 0, and the table is asked again so
			// chained level-ups keep the loop going.
			var level = target.level + 1;
			var gainedXp = total.gainedXp - target.gainedXp;
			var levelUp = _xpTable.CanLevelUp(level, gainedXp, out var levelRequiredXp, out var isLevelMax);

			remaining = new SGainedXpData
			{
				level = level,
				levelUp = levelUp,
				isLevelMax = isLevelMax,
				requiredXp = levelRequiredXp,
				gainedXp = gainedXp,
				xp = 0
			};
			return true;
		}

		private void SetXP(SGainedXpData gained, float animate = 0)
		{
			// With xp 80, gain 20 and animate 0.5 this gives 90, a bar of 0.9 and text "90/100";
			// at max level the bar is kept full.
			float totalXp = animate * gained.gainedXp + gained.xp,
			      progress = gained.isLevelMax ? 1f : totalXp / gained.requiredXp;
			_currentXPProgress.SafeSetValue(UnityEngine.Mathf.Clamp01(progress));
			int xp = UnityEngine.Mathf.RoundToInt(totalXp);
			_currentLevel.SafeSetValueIfChange(gained.level);
			_currentXP.SafeSetValueIfChange(xp);
			_requiredXP.SafeSetValueIfChange(gained.requiredXp);
			_currentXPText.SafeSetText(System.String.Format(_currentXpFormat, xp, gained.requiredXp));
		}


		private void SetTargetXP(SGainedXpData gained, float animate = 0)
		{
			float totalXp = gained.gainedXp * animate,
			      progress = gained.isLevelMax ? 1f : (gained.xp + totalXp) / gained.requiredXp;
			_targetXPProgress.SafeSetValue(UnityEngine.Mathf.Clamp01(progress));
		}

		private System.Collections.IEnumerator ProgressTargetXpRoutine(SGainedXpData target)
		{
			float speed = _progressSpeed.SafeGetOrDefault(),
			      time = 0;
			var curve = _progressCurve.SafeGetOrDefault();
			if (speed <= 0)
			{
				SetTargetXP(target, 1);
				yield break;
			}

			float animate = 0,
			      deltaAnimate = target.requiredXp * speed / target.gainedXp;
			do
			{
				SetTargetXP(target, animate);
				yield return null;
				time += UnityEngine.Time.deltaTime;
				var delta = curve.Evaluate(time);
				animate += delta * deltaAnimate * UnityEngine.Time.deltaTime;
			} while (animate < 1f);

			// Snaps to the exact end, since the last step overshoots 1.
			SetTargetXP(target, 1);
		}

		private System.Collections.IEnumerator ProgressXpRoutine(SGainedXpData gained)
		{
			// At max level with no level-up there is nothing to fill.
			if (gained.isLevelMax && !gained.levelUp) yield break;
			float speed = _progressSpeed.SafeGetOrDefault(),
			      time = 0;
			var curve = _progressCurve.SafeGetOrDefault();
			// A non-positive speed skips the animation and jumps to the end.
			if (speed <= 0)
			{
				SetXP(gained, 1);
				yield break;
			}

			float animate = 0,
			      deltaAnimate = gained.requiredXp * speed / gained.gainedXp;
			do
			{
				SetXP(gained, animate);
				yield return null;
				time += UnityEngine.Time.deltaTime;
				var delta = curve.Evaluate(time);
				animate += delta * deltaAnimate * UnityEngine.Time.deltaTime;
			} while (animate < 1f);

			SetXP(gained, 1);
		}

		private void LevelUp(SGainedXpData data)
		{
			// Stops a level-up still playing, so a chained level-up restarts the transition from
			// its reset state.
			_levelUpRoutine.SafeStopIfRunning();
			if (_levelUp == null) return;
			_levelUp.ResetTransition();
			_levelUpRoutine = Rentetor.Helpers.Coroutines.CoroutineHelper.StartCoroutine(_levelUp.Run());
		}

		/// <summary>
		/// Holds the xp inside the current level, that level's requiredXp, the gain still to show,
		/// and whether the level is capped or the gain reaches the next one.
		/// </summary>
		private struct SGainedXpData
		{
			public int xp,
			           level,
			           requiredXp,
			           gainedXp;

			public bool isLevelMax,
			            levelUp;
		}
	}
}
