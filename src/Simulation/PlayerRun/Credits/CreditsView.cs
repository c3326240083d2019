/*
 * Rebuilds the credits content under _root, or under this object's own RectTransform when _root is
 * unset, by clearing its children and letting the Credits asset fill it. Layout components are
 * toggled separately through EnableLayouts.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
	public class CreditsView : MonoBehaviour
	{
		[SerializeField] 	private Credits					_credits 	= null;
		[SerializeField]	private RectTransform			_root		= null;
		[SerializeField]	private List<Behaviour>			_layouts	= null;

		public void SetUp()
		{
			RectTransform rect = _root.IsNull() ? transform as RectTransform : _root;

			if(rect.IsNull() || _credits.IsNull())
			{
				return;
			}

			rect.ClearChildren();
			_credits.SetUp(rect);
		}

		public void EnableLayouts(bool toggle)
		{
			foreach(var layout in _layouts)
			{
				layout.enabled = toggle;
			}
		}
	}
}
