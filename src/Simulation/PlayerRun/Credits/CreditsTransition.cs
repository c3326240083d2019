/*
 * Scrolls the credits over a duration equal to content height divided by speed. It either moves
 * the rect's anchored position or drives a ScrollRect's vertical normalized position, depending on
 * _useScrollRect.
 */
using System.Collections;
using UnityEngine;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine.UI;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
	internal class CreditsTransition : TransitionView
	{
		[SerializeField] private RectTransform 	_rect 				= null;
		[SerializeField] private ScrollRect		_scrollRect 		= null;
		[SerializeField] private FloatValueRef  _speed      		= null;
		[SerializeField] private BoolValueRef	_useScrollRect		= null;
		[SerializeField] private FloatValueRef	_targetFactor		= null;

		protected override IEnumerator GetRun()
		{
			float height = _rect.sizeDelta.y;
			// Example: a height of 3000 at speed 150 gives 20 seconds.
			float duration = height / _speed;

			if(_useScrollRect)
			{
				yield return ScrollRect(height, duration);
			}
			else
			{
				yield return Rect(height, duration);
			}
		}

		private IEnumerator Rect(float height, float duration)
		{
			_rect.anchoredPosition = new Vector2(0f, -Screen.height / 2f);
			// On a 1080-pixel screen with height 3000, the rect moves from y -540 to 3540.
			Vector2 target = new Vector2(0f, height + Screen.height / 2f);
			yield return _rect.LerpAnchoredPosition(duration, target);
		}

		private IEnumerator ScrollRect(float height, float duration)
		{
			// showHeight is the screen height as a fraction of the content height. For example,
			// 1080/3000 gives 0.36, so start is -0.36 times _targetFactor and target is 1.36.
			float showHeight = Screen.height / height;
			float timer = 0f;
			float start = -showHeight * _targetFactor;
			float target = showHeight + 1f;

			_scrollRect.verticalNormalizedPosition = start;

			while(timer < duration)
			{
				yield return null;
				timer += Time.deltaTime;
				// t falls from 1 to 0 as the timer grows, so the position moves from target back
				// toward start.
				float t = 1f - Mathf.Clamp01(timer / duration);
				float factor = Mathf.Lerp(start, target, t);
				_scrollRect.verticalNormalizedPosition = factor;
			}
		}
	}
}
