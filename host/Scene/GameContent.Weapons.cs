using System.Collections.Generic;
using System.Linq;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Weapons;
using UnityEngine;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 35: what the weapon panels show beside a weapon's values: each system's icon (a blank sprite, named), the hits an
    /// attack makes, and the Rocket Launcher's blast (its area of effect, described).
    /// </summary>
    internal partial class GameContent
    {
        public readonly Characteristic HitsPerAttack = Asset<Characteristic>("HitsPerAttack");

        private void WeaponPanels()
        {
            var weapons = Shared<WeaponsTable>().Get<List<WeaponSheet>>("_weapons");
            foreach (WeaponSheet weapon in weapons)
                weapon.Get<CharacteristicValues>("_characteristics").Get<List<CharacteristicValues.Entry>>("_entries")
                    .Add(new CharacteristicValues.Entry { characteristic = HitsPerAttack, value = 1 });
            foreach (WeaponSystem system in weapons.Select(w => w.System).Distinct())
                AddEntry(Shared<WeaponSystemSpriteTable>(), "_entries", system, Icon(system.name + " icon"));

            var blast = Asset<AoEPatron>("Blast");
            blast.Cells.AddRange(new[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(-1, 0), new Vector2Int(0, 1), new Vector2Int(0, -1) });
            foreach (WeaponSheet weapon in weapons)
                if (weapon.name == "Rocket Launcher") weapon.Set("_aoe", blast);
                else weapon.Unwired("_aoe");
            AddEntry(Shared<AoEPatronDescriptor>(), "_entries", blast, "Blast: its target's tile and the four around it");
        }
    }
}
