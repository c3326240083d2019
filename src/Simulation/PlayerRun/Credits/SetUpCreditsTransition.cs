/*
 * Prepares credits before they scroll. When _setUpOnPlay is set and a view exists, it rebuilds the
 * content with layouts enabled, waits a frame, disables them, then waits for atlased sprite
 * animations to finish loading. It then places the content at its start: half a screen down for
 * the rect, or minus screen height over content height for the ScrollRect.
 */
using System.Collections;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using UnityEngine.UI;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
	internal class SetUpCreditsTransition : TransitionView
	{
		[SerializeField]
		private RectTransform				_rect				= null;
		[SerializeField]
		private ScrollRect					_scrollRect			= null;
		[SerializeField]
		private BoolValueRef				_setUpOnPlay		= null;
		[SerializeField]
		private CreditsView					_view				= null;
		[SerializeField]
		private BoolValueRef				_useScrollRect		= null;

		protected override IEnumerator GetRun()
		{
			if(_setUpOnPlay && _view.IsNotNull())
			{
				_view.EnableLayouts(true);
				_view.SetUp();
				// One frame lets the enabled layouts arrange the new children before they are
				// turned off.
				yield return null;
				_view.EnableLayouts(false);
				yield return AddressableAtlasedSpriteSpriteSheetTargetAnim.WaitForLoadingComplete();
			}

			float height = _rect.sizeDelta.y;

			if(_useScrollRect)
			{
				// Example: a 1080-pixel screen over 3000 of content gives -0.36.
				float factor = -(Screen.height / height);
				_scrollRect.verticalNormalizedPosition = factor;
			}
			else
			{
				_rect.anchoredPosition = new Vector2(0f, -Screen.height / 2f);
			}
		}
	}
}
