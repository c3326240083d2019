/*
 * Selects one entry of a mod chain list through pooled selector items with optional separators,
 * keeping the choice in a ModChainContextReference asset.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	[AddComponentMenu("MetalSlug/WeaponMods/ModChainContextSelector")]
	public class ModChainContextSelector : Selector<ModChainContext, ModChainContextSelectorItem>
	{
		[SerializeField] private ModChainContextReference _selected;
		[SerializeField] private ModChainList _entries;
		[SerializeField] private SelectorItemPooler _pooler;
		[SerializeField] private TransformPooler _separatorPooler;

		protected override ListValue<ModChainContext> DataSource => _entries;
		protected override Reference<ModChainContext> SelectedItem => _selected;
		protected override Pooler<ModChainContextSelectorItem> Pooler => _pooler;
		protected override Pooler<PoolableTransform> PoolerSeparator => _separatorPooler;
		/// <summary>
		/// Separators are used only when a separator pooler with a prefab is assigned.
		/// </summary>
		protected override bool UseSeparator => _separatorPooler?.Prefab != null;

		/// <summary>
		/// A concrete serializable pooler type for the selector item field.
		/// </summary>
		[System.Serializable]
		private class SelectorItemPooler : BehaviourPooler<ModChainContextSelectorItem>
		{
			private SelectorItemPooler(int count) : base(count) { }
		}
	}
}
