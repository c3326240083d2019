/*
 * Lists the entries of a mod chain list through pooled controller items, with optional pooled
 * separators between them.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	[AddComponentMenu("MetalSlug/WeaponMods/ModChainContextListController")]
	public class ModChainContextListController : ListUIController<ModChainContext, ModChainContextControllerItem>
	{
		[SerializeField] private ModChainList _entries;
		[SerializeField] private ControllerItemPooler _pooler;
		[SerializeField] private TransformPooler _separatorPooler;

		protected override ListValue<ModChainContext> DataSource => _entries;
		protected override Pooler<ModChainContextControllerItem> Pooler => _pooler;
		protected override Pooler<PoolableTransform> PoolerSeparator => _separatorPooler;
		/// <summary>
		/// Separators are used only when a separator pooler is assigned and has a prefab.
		/// </summary>
		protected override bool UseSeparator => _separatorPooler?.Prefab != null;

		/// <summary>
		/// A concrete serializable pooler type, so the item pooler can be set as a field.
		/// </summary>
		[System.Serializable]
		private class ControllerItemPooler : BehaviourPooler<ModChainContextControllerItem>
		{
			private ControllerItemPooler(int count) : base(count) { }
		}
	}
}
