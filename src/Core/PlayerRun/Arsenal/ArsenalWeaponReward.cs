/*
 * Wraps a WeaponSheet as a selectable reward. A null sheet marks an ammo reward shown as "Ammo",
 * and a reward never has a sprite.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Values;
using UnityEngine;
using System;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalWeaponReward : ISelectable
	{
		public WeaponSheet Sheet { get; private set; }

		public ArsenalWeaponReward(WeaponSheet s)
		{
			this.Sheet = s;
		}

		public Sprite Sprite => null;

		public string DisplayName => Sheet != null ? Sheet.DisplayName : "Ammo";

		public void RegisterUpdateCallback(Action callback, bool toggle)
		{
			
		}
	}
}
