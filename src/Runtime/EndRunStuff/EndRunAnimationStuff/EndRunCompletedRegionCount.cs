/*
 * Mirrors the end-run context's completed region count into an int target. It subscribes to
 * context updates while enabled, unsubscribes on disable, and writes the current value right after
 * enabling.
 */
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.EndRun
{
	[AddComponentMenu("MetalSlug/EndRun/EndRunCompletedRegionCount")]
	internal class EndRunCompletedRegionCount : MonoBehaviour
	{
		[SerializeField] private EndRunContext _context = null;
		[SerializeField] private IntTarget _count = null;

		private System.Action _onChangeCallback = null;
		private System.Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);

		private void OnEnable()
		{
			// Registering before the first update means a change right after enabling still
			// triggers another refresh.
			Register(true);
			UpdateCount();
		}

		private void OnDisable()
		{
			Register(false);
		}

		private void Register(bool toggle)
		{
			_context.RegisterUpdateCallback(OnChangeCallback, toggle);
		}

		private void OnChange()
		{
			UpdateCount();
		}

		private void UpdateCount()
		{
			_count.SafeSetValue(_context.CompletedRegionCount);
		}
	}
}
