/*
 * Hides a credits block while it is off screen. Each frame it reads the y of the rect's first two
 * screen corners and counts the block as visible if either lies in the screen height plus a
 * margin, or if the two straddle the whole range. Only when visibility changes does it set the
 * canvas group alpha and enable or disable every child Graphic.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
	public class CreditsCulling : MonoBehaviour
	{
		[SerializeField]
		private	CanvasGroup		_group			= null;
		[SerializeField]
		private float			_safetyOffset	= 0f;

		private RectTransform	_rect			= null;
		private Vector3[]		_corners 		= null;

		private RectTransform	Rect			=> _rect ?? (_rect = GetComponent<RectTransform>());
		private Vector3[]		Corners			=> _corners ?? (_corners = new Vector3[4]);
		private bool			Visible			{ get; set; } = true;

		private void Update()
		{
			Rect.GetWorldRect();
			Rect.GetScreenCorners(Corners, null);
			float pivotA = Corners[0].y;
			float pivotB = Corners[1].y;

			// Margin is 10 plus _safetyOffset. With offset 5 on a 1080-pixel screen, the range
			// runs from -15 to 1095.
			float safety = 10f + _safetyOffset;
			Vector2 range = new Vector2(-safety, Screen.height + safety);
			
			bool visible =		pivotA.IsInRange(range) 
							||  pivotB.IsInRange(range)
							||  (pivotA < range.x && pivotB > range.y);

			// Comparing against the stored state avoids walking the child Graphics every frame.
			if(visible != Visible)
			{
				Visible = visible;
				float alpha = visible ? 1f : 0f;
				_group.SafeSetAlpha(alpha);

				using(Rect.PoolComponentsInChildren(false, out List<Graphic> graphics))
				{
					foreach(var graphic in graphics)
					{
						graphic.enabled = Visible;
					}
				}
			}
		}
	}
}
