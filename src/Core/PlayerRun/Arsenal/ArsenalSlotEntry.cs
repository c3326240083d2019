/*
 * Names a weapon slot by its owner character and slot id so it can be selected. A null owner means
 * the slot belongs to the inventory.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Values;
using UnityEngine;
using System;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalSlotEntry : ISelectable
	{
		public string slotId;
		public CharacterSheet owner;

		public ArsenalSlotEntry(CharacterSheet owner, string slotId)
		{
			this.owner = owner;
			this.slotId = slotId;
		}

		public Sprite Sprite => owner?.Sprite;
		/// <summary>
		/// Example: an owner shown as "Hero" with slot "left" gives "Hero/left", and no owner gives
		/// "inventory/left".
		/// </summary>
		public string DisplayName => owner != null ? owner.DisplayName + "/" + slotId : "inventory/" + slotId;

		public void RegisterUpdateCallback(Action callback, bool toggle)
		{
			
		}
	}
}
