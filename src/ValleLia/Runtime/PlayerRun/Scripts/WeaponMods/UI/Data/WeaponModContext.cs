/*
 * Holds one pooled selection of an owner character sheet, a weapon sheet, a mod sheet and a slot
 * id, which the mod views read. Every static Get overload ends in the five-argument Get, which
 * takes an instance from StaticPooler and calls Setup. Setup assigns all four fields and then
 * fires the registered update callbacks. Free and Dispose return the instance to the pool, and
 * ResetElement clears its fields.
 */
using Rentetor.Tools;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.TacticMap;
using System;
using System.Text;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
	[Serializable]
	public class WeaponModContext : ISelectable, IPoolable
	{
		[SerializeField] private CharacterSheet _owner;
		[SerializeField] private WeaponSheet _weapon;
		[SerializeField] private WeaponModSheet _mod;
		[SerializeField] private string _slot;

		public CharacterSheet Owner { get => _owner; private set => _owner = value; }
		public WeaponSheet Weapon { get => _weapon; private set => _weapon = value; }
		public WeaponModSheet Mod { get => _mod; private set => _mod = value; }
		public string Slot { get => _slot; private set => _slot = value; }
		
		/// <summary>
		/// Builds a context from a weapon data slot, taking its owner, its sheet and the slot id of
		/// its weapon data.
		/// </summary>
		internal static WeaponModContext Get(WeaponDataContext slotContext, WeaponModSheet mod, out WeaponModContext context)
		{
			return Get(slotContext.owner, slotContext.sheet, mod, slotContext.weaponData.slotId, out context);
		}

		public Sprite Sprite => null;
		public string DisplayName => null;
		
		private Action _onUpdateCallback;
		/// <summary>
		/// A true toggle adds the callback and a false toggle removes it. Removing a delegate that
		/// was never added leaves the invocation list unchanged.
		/// </summary>
		public void RegisterUpdateCallback(Action callback, bool toggle)
		{
			if (toggle)
			{
				_onUpdateCallback += callback;
				return;
			}
			
			_onUpdateCallback -= callback;
		}
		
		private void CallUpdateCallback()
		{
			_onUpdateCallback?.Invoke();
		}
		
		/// <summary>
		/// A null instance still yields a pooled context, with only the mod set. A missing owner
		/// gives a null owner sheet through Safe().
		/// </summary>
		public static WeaponModContext Get(WeaponInstance instance, WeaponModSheet mod, out WeaponModContext context)
		{
			if (instance.IsNull())
			{
				return Get(null, null, mod, null, out context);
			}
			return Get(instance.Owner.Safe()?.Sheet, instance.Sheet, mod, instance.SlotId, out context);
		}
		
		/// <summary>
		/// All fields are assigned before the callback fires, so listeners read a complete state.
		/// </summary>
		public void Setup(CharacterSheet owner, WeaponSheet weapon, WeaponModSheet mod, string slotId)
		{
			this.Owner = owner;
			this.Weapon = weapon;
			this.Mod = mod;
			this.Slot = slotId;
			CallUpdateCallback();
		}

		/// <summary>
		/// Adds a separator only after earlier text. With owner A, weapon B and mod C the result is
		/// "A:B+C". Without an owner it is "B+C", and with only a mod it is "C".
		/// </summary>
		public override string ToString()
		{
			using (PoolableStringBuilder.Pool(out StringBuilder builder))
			{
				if (_owner.IsNotNull())
				{
					builder.Append(_owner.GetName());
				}

				if (_weapon.IsNotNull())
				{
					if (builder.Length > 0)
					{
						builder.Append(":");
					}
					builder.Append(_weapon.GetName());
				}

				if (_mod.IsNotNull())
				{
					if (builder.Length > 0)
					{
						builder.Append("+");
					}
					builder.Append(_mod.GetName());
				}
				return builder.ToString();
			}
		}
		
		/// <summary>
		/// The out parameter and the return value are the same pooled instance.
		/// </summary>
		public static WeaponModContext Get(CharacterSheet owner, WeaponSheet weapon, WeaponModSheet mod, string slotId, out WeaponModContext context)
		{
			context = StaticPooler<WeaponModContext>.Get();
			context.Setup(owner, weapon, mod, slotId);
			return context;
		}
		
		/// <summary>
		/// Copies the source's four fields into a freshly pooled context and leaves the source as
		/// it was.
		/// </summary>
		public static WeaponModContext Pool(WeaponModContext source, out WeaponModContext context)
		{
			return Get(source.Owner, source.Weapon, source.Mod, source.Slot, out context);
		}

		public WeaponModContext Pool(out WeaponModContext context)
		{
			return Pool(this, out context);
		}

		public void Free()
		{
			StaticPooler.Free<WeaponModContext>(this);
		}

		/// <summary>
		/// Lets a using block return the context to the pool.
		/// </summary>
		public void Dispose() => this.Free();

		public void ResetElement()
		{
			Owner = null;
			Weapon = null;
			Mod = null;
			Slot = null;
		}

		public void Prepare() { }
	}
	
}
