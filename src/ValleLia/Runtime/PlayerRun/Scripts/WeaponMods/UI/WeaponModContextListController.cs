/*
 * Shows the WeaponModContext entries of a list asset as pooled controller items. Separators are
 * drawn only when the separator pooler has a prefab.
 */
using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
	[AddComponentMenu("MetalSlug/WeaponMods/WeaponModContextListController")]
	public class WeaponModContextListController : ListUIController<WeaponModContext, WeaponModContextControllerItem>
	{
		[SerializeField] private WeaponModContextList _entries;

		[SerializeField] private ControllerItemPooler _pooler;
		[SerializeField] private TransformPooler _separatorPooler;

		protected override Values.ListValue<WeaponModContext> DataSource => _entries;
		protected override Pooler<WeaponModContextControllerItem> Pooler => _pooler;
		protected override Pooler<PoolableTransform> PoolerSeparator => _separatorPooler;
		protected override bool UseSeparator => _separatorPooler?.Prefab != null;

		/// <summary>
		/// Concrete serializable pooler type for the item pooler field.
		/// </summary>
		[Serializable]
		private class ControllerItemPooler : BehaviourPooler<WeaponModContextControllerItem>
		{
			private ControllerItemPooler(int count) : base(count)
			{
			}
		}
	}
}
