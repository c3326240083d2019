/*
 * Registers this element in a shared table under the reward it shows, so other code can find the
 * element for a reward and use its rect or create proxy children. Registration follows
 * AdditionnalRegister: registering sets up the current reward, and unregistering sets up null,
 * which removes the entry.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalWeaponRewardElement : ArsenalWeaponRewardUiElement
	{
		[SerializeField]
		private RectTransform					_rect		= null;
		[SerializeField]
		private ArsenalWeaponRewardElementTable _table		= null;
		[SerializeField]
		private TransformProxy					_proxy		= null;

		private ArsenalWeaponReward				_registered	= null;

		public Vector3 Position => _rect.position;
		public RectTransform Rect => _rect;

		public TransformProxy GetProxy(Transform parent = null)
		{
			return _proxy.CreateChild(parent);
		}

		public void ClearProxy()
		{
			_proxy.ClearChildren();
		}

		protected override void AdditionnalRegister(bool register)
		{
			base.AdditionnalRegister(register);
			if(register)
			{
				SetUp(Current);
			}
			else
			{
				SetUp(null);
			}
		}

		protected override void SetUp(ArsenalWeaponReward instance)
		{
			// For the same non-null reward, this element is written back as the table value for
			// it.
			if(_registered == instance)
			{
				if(_registered == null)
				{
					return;
				}

				_table[_registered] = this;
				return;
			}

			_proxy.Safe()?.ClearChildren();

			// The key is only removed if it still points at this element, so another element
			// showing the same reward keeps its entry.
			if(_registered != null && _table.TryGetValue(_registered, out ArsenalWeaponRewardElement element) && element == this)
			{
				_table.Remove(_registered);
				_registered = null;
			}

			_registered = instance;

			if(_registered == null)
			{
				return;
			}

			_table[_registered] = this;
		}
	}
}
