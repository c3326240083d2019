/*
 * Wraps a CharacterSheet as a selectable arsenal entry. A null sheet stands for the inventory,
 * which gets the name "Inventory" and no sprite, since Sprite follows the sheet.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Values;
using UnityEngine;
using System;
using Rentetor.Tools.References;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalCharacterEntry : ISelectable
	{
		public CharacterSheet sheet;

		public ArsenalCharacterEntry(CharacterSheet s)
		{
			this.sheet = s;
		}

		public Sprite Sprite => sheet?.Sprite;
		public string DisplayName => sheet != null ? string.Empty : "Inventory";

		public void RegisterUpdateCallback(Action callback, bool toggle)
		{
			
		}
	}
}
