/*
 * Poolable UI element that shows a string and plays its appear transition. ResetElement clears the
 * text so a reused instance starts blank.
 */
using System.Collections;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.EndRun
{
	public class AnimatedTextView : MonoBehaviour, IPoolable
	{
		[SerializeField] RentetorText _text = null;
		[SerializeField] TransitionView _appearTransition = null;

		public void SetText(string text)
		{
			_text.SafeSetText(text);
		}

		public IEnumerator RunAppearTransition()
		{
			return _appearTransition.Run();
		}

		public void ResetElement()
		{
			_text.SafeSetText(null);
		}

		public void Prepare()
		{

		}
	}
}
