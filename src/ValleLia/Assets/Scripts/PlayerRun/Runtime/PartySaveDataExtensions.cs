/*
 * Extension helpers over PartySaveData that list party members, resolve each member's ability ids,
 * compute character and weapon characteristic values from ability and weapon-mod modifiers, set
 * starting ammo, and move weapons between character slots and the inventory. Ability lookups read
 * the save when the sheet is a party member and fall back to the starting configuration table
 * otherwise. Those ability lists then feed characteristic computation, weapon mastery checks and
 * slot validation. A swap first validates both sides, then pops both contexts, inserts each weapon
 * into the other side, clamps ammo and fires update callbacks, in that order.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public static class PartySaveDataExtensions
    {
        /// <summary>
        /// Returns the pool handle together with the filled list; the caller owns the handle and
        /// must dispose it, and players should not be used after that.
        /// </summary>
        internal static PoolableList<CharacterSheet> PoolPlayers(this PartySaveData party, out List<CharacterSheet> players)
        {
            var poolable = PoolableList<CharacterSheet>.Pool(out players);
            FillPlayerCharacters(party, players);
            return poolable;
        }

        /// <summary>
        /// Fills a pooled temporary list first so the null and duplicate filtering of the List
        /// overload applies before AddRange copies into the CharacterList.
        /// </summary>
        internal static void FillPlayerCharacters(this PartySaveData playerParty, CharacterList characterList)
        {
            using var _ = PoolableList<CharacterSheet>.Pool(out var players);
            FillPlayerCharacters(playerParty, players);
            characterList.AddRange(players);
        }
        internal static void FillPlayerCharacters(this PartySaveData playerParty, List<CharacterSheet> characterList)
        {
            // A null list is ignored rather than raising an error.
            if (characterList == null) { return; }

            for (int i = 0, count = playerParty.Count; i < count; i++)
            {
                // Empty or repeated entries in the save are skipped, so the list can gain fewer
                // items than playerParty.Count.
                characterList.AddNotNullNoDuplicate(playerParty.GetCharacter(i));
            }
        }

        internal static void SetSheet(this PartySaveData playerParty, CharacterReference reference, int index)
        {
            // A null party yields a null sheet, which is still passed to SafeSetObject.
            var sheet = playerParty?.GetCharacter(index);
            reference.SafeSetObject(sheet);
        }

        internal static void SetFirstSheet(this PartySaveData playerParty, CharacterReference reference)
        {
            playerParty.SetSheet(reference, 0);
        }

        /// <summary>
        /// Appends ability ids without clearing abilities. A sheet outside the party (index below
        /// zero) takes its abilities from the starting configuration table, using the kit index
        /// from TryGetStartingKitIndex; the bool result is ignored and whatever value the out
        /// parameter holds is used.
        /// </summary>
        internal static void FillAbilities(this PartySaveData playerParty, CharacterSheet sheet, List<string> abilities)
        {
            if (sheet == null) { return; }
            int characterIndex = playerParty.GetCharacterIndex(sheet);
            if (characterIndex < 0)
            {
                using (var abilitiesList = PoolableList<Ability>.Pool())
                {
                    playerParty.TryGetStartingKitIndex(sheet, out int index);
                    playerParty.StartingConfigurationsTable.FillAbilities(sheet, abilitiesList.List, index);
                    foreach (var ability in abilitiesList.List)
                    {
                        // Only the ids are kept; the pooled Ability list is released when the
                        // using block ends.
                        abilities.Add(ability.UniqueId);
                    }
                }
                return;
            }

            // Ids are added as stored in the save; unlike the Ability overload, duplicates are not
            // filtered here.
            for (int i = 0, count = playerParty.AbilitiesCount(characterIndex); i < count; i++)
            {
                var id = playerParty.GetAbilityId(characterIndex, i);
                abilities.Add(id);
            }
        }

        /// <summary>
        /// Same lookup as the id overload, but each id is resolved through abilitiesTable.
        /// Abilities that are null or already in the list are skipped, and the starting-kit
        /// fallback writes straight into the caller's list.
        /// </summary>
        internal static void FillAbilities(this PartySaveData playerParty, CharacterSheet sheet, AbilitiesTable abilitiesTable, List<Ability> abilities)
        {
            if (sheet == null) { return; }

            int characterIndex = playerParty.GetCharacterIndex(sheet);
            if (characterIndex < 0)
            {
                playerParty.TryGetStartingKitIndex(sheet, out int index);
                playerParty.StartingConfigurationsTable.FillAbilities(sheet, abilities, index);
                return;
            }

            for (int i = 0, count = playerParty.AbilitiesCount(characterIndex); i < count; i++)
            {
                var id = playerParty.GetAbilityId(characterIndex, i);
                var loadAbility = abilitiesTable.GetAbility(id);
                abilities.AddNotNullNoDuplicate(loadAbility.Ability);
            }
        }

        /// <summary>
        /// Has no starting-kit fallback and does not check characterIndex, so the caller must pass
        /// the index of a party member.
        /// </summary>
        internal static PoolableList<Ability> PoolAbilities(this PartySaveData playerParty, AbilitiesTable abilitiesTable, int characterIndex, out List<Ability> abilities)
        {
            var poolable = PoolableList<Ability>.Pool(out abilities);

            for (int i = 0, count = playerParty.AbilitiesCount(characterIndex); i < count; i++)
            {
                var id = playerParty.GetAbilityId(characterIndex, i);
                var loadAbility = abilitiesTable.GetAbility(id);
                abilities.AddNotNullNoDuplicate(loadAbility.Ability);
            }

            return poolable;
        }

        /// <summary>
        /// A sheet outside the party gives an index below zero, which is passed on unchecked.
        /// </summary>
        internal static PoolableList<Ability> PoolAbilities(this PartySaveData playerParty, AbilitiesTable abilitiesTable, CharacterSheet sheet, out List<Ability> abilities)
        {
            var characterIndex = playerParty.GetCharacterIndex(sheet);
            return playerParty.PoolAbilities(abilitiesTable, characterIndex, out abilities);
        }

        /// <summary>
        /// Returns 0 for a null sheet. Otherwise it collects the sheet's ability ids, adds the
        /// modifiers of every id found in abilityModifiersTable, and lets the sheet compute the
        /// characteristic with them.
        /// </summary>
        internal static int GetCharacteristicValue(this PartySaveData playerParty, CharacterSheet sheet, Characteristic characteristic, AbilityModifiersTable abilityModifiersTable)
        {
            if (sheet == null) { return 0; }

            // abilityMod is reused as the ref target for each lookup, and each successful lookup's
            // value is added to modifiers.
            Modifiers abilityMod = default;
            Modifiers modifiers = new Modifiers();
            using (var abilities = PoolableList<string>.Pool())
            {
                playerParty.FillAbilities(sheet, abilities.List);
                foreach (var id in abilities.List)
                {
                    if (abilityModifiersTable.TryGetValue(id, ref abilityMod))
                    {
                        modifiers.Add(abilityMod);
                    }
                }
            }

            return sheet.GetValue(characteristic, modifiers);
        }

        /// <summary>
        /// A null weaponData passes null mods, which leaves out abilities granted by weapon mods.
        /// </summary>
        internal static int GetWeaponCharacteristicValue(this PartySaveData playerParty, WeaponDataContext context, Characteristic characteristic, ArsenalMod.CharacteristicWeaponModifiersFactory weaponModifierFactory)
        {
            return playerParty.GetWeaponCharacteristicValue(context.owner, context.sheet, context.weaponData?.mods, characteristic, weaponModifierFactory);
        }

        /// <summary>
        /// Returns 0 when the weapon sheet or its system is missing. Ability ids come from the
        /// owner, if there is one, plus those granted by the weapon mods for this weapon system.
        /// Each id can contribute an ability modifier and also a weapon modifier specific to that
        /// system.
        /// </summary>
        internal static int GetWeaponCharacteristicValue(this PartySaveData playerParty, CharacterSheet character, WeaponSheet weaponSheet, List<string> weaponMods, Characteristic characteristic, ArsenalMod.CharacteristicWeaponModifiersFactory weaponModifierFactory)
        {
            if (weaponSheet?.System == null) { return 0; }

            Modifiers abilityMod = default;
            Modifiers weaponModifier = default;
            using (var modifiers = Modifiers.Pool())
            using (PoolableList<string>.Pool(out var abilities))
            {
                // Weapons in the inventory have no owner, so only mod-granted abilities apply to
                // them.
                if (character.IsNotNull())
                {
                    playerParty.FillAbilities(character, abilities);
                }
                if (!weaponMods.IsNullOrEmpty())
                {
                    weaponModifierFactory.WeaponModComputer.FillAbilities(weaponMods, weaponSheet.System, abilities);
                }
                foreach (var id in abilities)
                {
                    if (weaponModifierFactory.AbilityModifiersTable.TryGetValue(id, ref abilityMod))
                    {
                        modifiers.Add(abilityMod);
                    }
                    if (weaponModifierFactory.WeaponModifiersTable.TryGetValue(id, weaponSheet.System, ref weaponModifier))
                    {
                        modifiers.Add(weaponModifier);
                    }
                }

                return weaponSheet.GetValue(characteristic, modifiers);
            }
        }

        /// <summary>
        /// Coroutine that fills ammo only for a slot whose stored ammo is negative, the marker for
        /// not yet set; empty or already-set slots are left unchanged. Example: ammo -1 with a
        /// computed max ammo of 6 ends with ammo 6.
        /// </summary>
        internal static IEnumerator InitWeaponSlotStartingAmmo(this PartySaveData playerParty, CharacterSheet character, string slotId, Characteristic maxAmmo, WeaponsTable weaponTable, ArsenalMod.CharacteristicWeaponModifiersFactory weaponModifierFactory)
        {
            var index = playerParty.GetCharacterIndex(character);
            var weaponData = playerParty.GetWeaponData(index, slotId);

            if (weaponData == null || weaponData.id.IsNullOrEmpty() || weaponData.ammo >= 0) { yield break; }

            var loadWeapon = weaponTable.GetWeapon(weaponData.id);
            // The load handle is yielded before Sheet is read.
            yield return loadWeapon;
            if (loadWeapon.Sheet == null) { yield break; }

            var ammoValue = playerParty.GetWeaponCharacteristicValue(character, loadWeapon.Sheet, weaponData.mods, maxAmmo, weaponModifierFactory);
            playerParty.SetAmmo(character, slotId, ammoValue);
        }

        /// <summary>
        /// Synchronous variant for when the weapon sheet is already loaded; it follows the same
        /// negative-ammo rule.
        /// </summary>
        internal static void InitWeaponStartingAmmo(this PartySaveData playerParty, CharacterSheet character, WeaponSheet weaponSheet, string slotId, Characteristic maxAmmo, ArsenalMod.CharacteristicWeaponModifiersFactory weaponModifierFactory)
        {
            var index = playerParty.GetCharacterIndex(character);
            var weaponData = playerParty.GetWeaponData(index, slotId);

            if (weaponData == null || weaponData.id.IsNullOrEmpty() || weaponData.ammo >= 0) { return; }

            var ammoValue = playerParty.GetWeaponCharacteristicValue(character, weaponSheet, weaponData.mods, maxAmmo, weaponModifierFactory);
            playerParty.SetAmmo(character, slotId, ammoValue);
        }

        /// <summary>
        /// A null weapon passes a null system, which makes the other overload return false.
        /// </summary>
        public static bool CanUseWeapon(this PartySaveData playerParty, WeaponMasteryTable weaponMasteryTable, AbilitiesTable abilitiesTable, CharacterSheet character, WeaponSheet weapon)
        {
            return playerParty.CanUseWeapon(weaponMasteryTable, abilitiesTable, character, weapon?.System);
        }

        public static bool CanUseWeapon(this PartySaveData playerParty, WeaponMasteryTable weaponMasteryTable, AbilitiesTable abilitiesTable, CharacterSheet character, WeaponSystem weapon)
        {
            // Abilities come from FillAbilities, so a sheet outside the party is checked against
            // its starting-kit abilities.
            if (character == null || weapon == null) { return false; }

            using (var abilities = PoolableList<Ability>.Pool())
            {
                playerParty.FillAbilities(character, abilitiesTable, abilities.List);
                return weaponMasteryTable.CanUse(weapon, character, abilities.List);
            }
        }

        /// <summary>
        /// Does nothing when there is no save. The weapon it replaces goes back to the inventory
        /// only if it has a non-empty id, so an empty slot adds nothing to the inventory.
        /// </summary>
        internal static void AddWeaponOnSlot(this PartySaveData playerParty, CharacterSheet character, string slot, WeaponSheet newWeapon, Inventory inventory)
        {
            if (!playerParty.HasSave) { return; }

            var replacedWeapon = playerParty.PopWeapon(character, slot, out var _);
            if (replacedWeapon != null && !replacedWeapon.id.IsNullOrEmpty())
            {
                inventory.AddWeapon(replacedWeapon);
            }
            playerParty.SetWeapon(character, newWeapon, slot);
        }

        /// <summary>
        /// Ammo is initialised after the weapon is placed, because InitWeaponStartingAmmo reads the
        /// weapon data from the slot.
        /// </summary>
        internal static void AddWeaponOnSlotAndInit(this PartySaveData playerParty, CharacterSheet character, string slot, WeaponSheet newWeapon, Inventory inventory, Characteristic maxAmmo, ArsenalMod.CharacteristicWeaponModifiersFactory weaponModifierFactory)
        {
            if (!playerParty.HasSave) { return; }

            playerParty.AddWeaponOnSlot(character, slot, newWeapon, inventory);
            playerParty.InitWeaponStartingAmmo(character, newWeapon, slot, maxAmmo, weaponModifierFactory);
        }

        /// <summary>
        /// A null owner means an inventory entry, which accepts any weapon. Otherwise the owner's
        /// abilities must pass the mastery check and the slot constraints must accept the weapon's
        /// system for slotId.
        /// </summary>
        public static bool IsValidSlot(this PartySaveData playerParty, WeaponSlotsConstraints slotConstraints, WeaponMasteryTable weaponMasteryTable, AbilitiesTable abilitiesTable, CharacterSheet owner, WeaponSheet weapon, string slotId)
        {
            if (owner.IsNull()) { return true; }

            using (var abilities = PoolableList<Ability>.Pool())
            {
                playerParty.FillAbilities(owner, abilitiesTable, abilities.List);
                return weaponMasteryTable.CanUse(weapon, owner, abilities.List)
                    && slotConstraints.IsValidSlot(weapon.System, slotId);
            }
        }

        /// <summary>
        /// The source weapon must fit the destination. If the destination holds a weapon, that
        /// weapon must also fit the source slot. Example: moving W1 from character A's slot X onto
        /// an inventory entry holding W2 needs only W2 to be usable by A in X, since the inventory
        /// side always passes.
        /// </summary>
        internal static bool CanSwapSlot(this PartySaveData playerParty, Inventory inventory, WeaponSlotsConstraints slotConstraints, WeaponMasteryTable weaponMasteryTable, AbilitiesTable abilitiesTable, WeaponDataContext from, WeaponDataContext to)
        {
            if (from == null || to == null || from == to) { return false; }

            var fromCharacter = from.owner;
            var toCharacter = to.owner;
            // Two inventory entries are never swapped.
            if (fromCharacter == null && toCharacter == null) { return false; }

            var fromWeaponSheet = from.sheet;
            if (fromWeaponSheet.IsNull()) { return false; }

            var toSlotId = to.weaponData?.slotId;
            bool newIsValidSlot = playerParty.IsValidSlot(slotConstraints, weaponMasteryTable, abilitiesTable, toCharacter, fromWeaponSheet, toSlotId);

            var toWeaponSheet = to.sheet;
            // An empty destination only needs the first check.
            if (toWeaponSheet.IsNull()) { return newIsValidSlot; }

            var fromSlotId = from.weaponData?.slotId;
            return newIsValidSlot && playerParty.IsValidSlot(slotConstraints, weaponMasteryTable, abilitiesTable, fromCharacter, toWeaponSheet, fromSlotId);
        }

        /// <summary>
        /// Does nothing when CanSwapSlot fails. Both contexts are popped before either insert, so
        /// each weapon is detached before it is placed on the other side.
        /// </summary>
        internal static void SwapSlot(this PartySaveData playerParty, Inventory inventory, ArsenalMod.CharacteristicWeaponModifiersFactory weaponModifierFactory, Characteristic maxAmmo, WeaponSlotsConstraints slotConstraints, WeaponMasteryTable weaponMasteryTable, AbilitiesTable abilitiesTable, WeaponDataContext from, WeaponDataContext to)
        {
            if (!playerParty.CanSwapSlot(inventory, slotConstraints, weaponMasteryTable, abilitiesTable, from, to))
            {
                return;
            }

            var fromWeaponData = playerParty.Pop(inventory, from, out var fromSheet);
            var toWeaponData = playerParty.Pop(inventory, to, out var toSheet);
            playerParty.Insert(inventory, to, fromWeaponData, fromSheet);
            // Ammo is clamped after the insert because max ammo depends on the new owner's
            // abilities and the weapon's mods. The range starts at -1 so the not-yet-set marker
            // survives; example: ammo 8 moved to a slot whose max is 6 becomes 6.
            playerParty.ClampSlot(weaponModifierFactory, maxAmmo, to);

            // When the destination was empty, the source slot stays empty.
            if (toSheet.IsNotNull())
            {
                playerParty.Insert(inventory, from, toWeaponData, toSheet);
                playerParty.ClampSlot(weaponModifierFactory, maxAmmo, from);
            }

            // Both contexts are notified only after all data has been moved.
            from.CallUpdateCallback();
            to.CallUpdateCallback();
        }

        static void ClampSlot(this PartySaveData playerParty, ArsenalMod.CharacteristicWeaponModifiersFactory weaponModifierFactory, Characteristic maxAmmo, WeaponDataContext slot)
        {
            var weaponData = slot?.weaponData;
            if (weaponData == null) { return; }

            var ammo = weaponData.ammo;
            var maxValue = playerParty.GetWeaponCharacteristicValue(slot, maxAmmo, weaponModifierFactory);
            weaponData.ammo = Mathf.Clamp(ammo, -1, maxValue);
        }

        /// <summary>
        /// Clears the context's sheet and weapon data and returns the detached data. For an
        /// inventory entry, the weapon is removed from the inventory only if the entry had a sheet.
        /// </summary>
        static PartySaveData.WeaponData Pop(this PartySaveData playerParty, Inventory inventory, WeaponDataContext slot, out WeaponSheet sheet)
        {
            sheet = slot.sheet;
            var weaponData = slot.weaponData;
            slot.weaponData = null;
            slot.sheet = null;
            var owner = slot.owner;
            if (owner.IsNull())
            {
                if (sheet.IsNotNull())
                {
                    inventory.RemoveWeapon(weaponData);
                }
                return weaponData;
            }
            // For an owned slot, the out parameter writes the slot's remaining data back into
            // slot.weaponData, which Insert later reads to find the slot id.
            return playerParty.PopWeapon(owner, weaponData.slotId, out slot.weaponData);
        }

        /// <summary>
        /// Sets the sheet first. Inventory entries insert at the context's inventoryIndex; owned
        /// slots use SwapWeapon with the slot id left by Pop.
        /// </summary>
        static void Insert(this PartySaveData playerParty, Inventory inventory, WeaponDataContext slot, PartySaveData.WeaponData weapon, WeaponSheet sheet)
        {
            var owner = slot.owner;
            slot.sheet = sheet;
            if (owner.IsNull())
            {
                inventory.InsertWeapon(slot.inventoryIndex, weapon);
                return;
            }
            var slotId = slot.weaponData?.slotId;
            playerParty.SwapWeapon(owner, weapon, slotId);
        }

        /// <summary>
        /// The weapon sheets are passed in the same order as the unit's configured weapons.
        /// </summary>
        public static void AddUnit(this PartySaveData playerParty, CharacterMissionConfig unit)
        {
            playerParty.AddCharacter(unit.character, unit.abilities, unit.weapons.ConvertAll(w => w.sheet));
        }
    }
}
