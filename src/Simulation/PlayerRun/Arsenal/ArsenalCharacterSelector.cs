/*
 * Feeds the generic Selector with the character entry list, the shared selected-entry reference
 * and a pool of selector items, all set in the inspector. The base class reads them through the
 * three overridden properties.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalCharacterSelector : Selector<ArsenalCharacterEntry, ArsenalCharacterSelectorItem>
	{
		[SerializeField]
		private ArsenalCharacterEntryReference _selected	=null;
		[SerializeField]
		private ArsenalCharacterEntryList _entries			=null;
		[SerializeField]
		private SelectorItemPooler _pooler					=null;

		/// <summary>
		/// Serializable so the pool's settings appear in the inspector; the constructor only passes
		/// count to the base pooler.
		/// </summary>
		[System.Serializable]
		private class SelectorItemPooler : BehaviourPooler<ArsenalCharacterSelectorItem>
		{
			private SelectorItemPooler(int count):base(count)
			{
			}
		}

		protected override Values.ListValue<ArsenalCharacterEntry> DataSource => _entries;
		protected override Rentetor.Tools.References.Reference<ArsenalCharacterEntry> SelectedItem => _selected;
		protected override Pooler<ArsenalCharacterSelectorItem> Pooler => _pooler;
	}
}
