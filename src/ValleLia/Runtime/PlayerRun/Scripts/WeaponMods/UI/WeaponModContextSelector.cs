/*
 * Lets the player pick one entry from a WeaponModContext list asset and stores the choice in the
 * selected reference. Items come from a pooler, and separators are used only when the separator
 * pooler has a prefab.
 */
using System;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using Rentetor.Tools;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
		[AddComponentMenu("MetalSlug/WeaponMods/WeaponModContextSelector")]
		public class WeaponModContextSelector : Selector<WeaponModContext, WeaponModContextSelectorItem>
		{
			[SerializeField] private WeaponModContextReference _selected;
			[SerializeField] private WeaponModContextList _entries;
			
			[SerializeField] private SelectorItemPooler _pooler;
			[SerializeField] private TransformPooler _separatorPooler;

			protected override Values.ListValue<WeaponModContext> DataSource => _entries;
			protected override Reference<WeaponModContext> SelectedItem => _selected;
			protected override Pooler<WeaponModContextSelectorItem> Pooler => _pooler;
			protected override Pooler<PoolableTransform> PoolerSeparator => _separatorPooler;
			protected override bool UseSeparator => _separatorPooler?.Prefab != null;

			/// <summary>
			/// Concrete serializable pooler type for the selector item field.
			/// </summary>
			[Serializable]
			private class SelectorItemPooler : BehaviourPooler<WeaponModContextSelectorItem>
			{
				private SelectorItemPooler(int count) : base(count)
				{
				}
			}
		}
}
