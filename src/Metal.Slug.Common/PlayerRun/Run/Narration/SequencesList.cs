using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	internal class SequencesList: RentetorScriptableObject
	{
		[SerializeField] List<RegionSequenceSheet> _sequences;

		/// <summary>
		/// Callers get the list as IReadOnlyList only.
		/// </summary>
		public IReadOnlyList<RegionSequenceSheet> Sequences => _sequences;
	}
}
