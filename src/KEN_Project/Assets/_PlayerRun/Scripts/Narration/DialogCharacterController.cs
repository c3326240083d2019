/*
 * Defines the steps a speaker view must provide. MissionDialogTransition calls Clear, awaits
 * SetupLine, starts PlayLine, and awaits Fade(true) while the line plays.
 */
using System.Collections;
using Rentetor.Helpers.Coroutines;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	internal abstract class DialogCharacterController : MonoBehaviour
	{
		protected internal abstract IEnumerator SetupLine(DialogEntry dialogLine);

		protected internal abstract IEnumerator Fade(bool fadeIn);

		protected internal abstract IEnumerator PlayLine(DialogEntry dialogLine);
		
		protected internal abstract void Clear();
	}
}
