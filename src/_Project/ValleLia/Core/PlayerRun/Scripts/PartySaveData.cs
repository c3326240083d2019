/*
 * Keeps one player run's party as an in-memory tree and exposes queries and edits on it, keyed by
 * party index or by character sheet. The tree holds, per character, experience, weapon slots,
 * abilities, level-up pool bonuses and medals, plus party-wide strategic asset counters. A save
 * exists exactly when `_data` is non-null. Most members return early or a sentinel without one,
 * while the `Data` property creates an empty tree on first read. `Clear` or `Deserialize` starts a
 * save, and `Serialize` writes the whole tree through Unity's `JsonUtility`. Most edits end with
 * `CallUpdateCallback`.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TeamSelection;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// Data used to handle a playerrun save.
    /// </summary>
    [CreateAssetMenu(fileName = "PartySaveData", menuName = "MetalSlug/PlayerRun/PartySaveData")]
    public class PartySaveData : RentetorScriptableObject, ISaveable, ILockableUpdateable
    {
        /// <summary>
        /// Root of the JSON. A character's position in `characters` is the index that the
        /// index-based methods take.
        /// </summary>
        [Serializable]
        private class PartyData
        {
            public List<CharacterData> characters = new List<CharacterData>();
            public StrategicAssetsData strategicAssets = new StrategicAssetsData();

            /// <summary>
            /// Joins each character's id, because `CharacterData.ToString` returns only `id`.
            /// </summary>
            public override string ToString()
            {
                return characters.ConcatToString(", ");
            }
        }

        /// <summary>
        /// `id` holds a `CharacterSheet.UniqueId`, and every sheet lookup compares against it.
        /// `AddMedal` raises both `medals` and `experience.medals`, but `LevelUp` spends only
        /// `experience.medals`. So this field keeps the running total while the other keeps what is
        /// left.
        /// </summary>
        [Serializable]
        private class CharacterData
        {
            public string id = string.Empty;
            public ExperienceData experience = new ExperienceData();
            public WeaponsData weapons = new WeaponsData();
            public List<AbilityData> abilities = new List<AbilityData>(10);
            public LevelUpPoolsData levelUpPools = new LevelUpPoolsData();
            public int medals;

            public override string ToString()
            {
                return id;
            }
        }

        /// <summary>
        /// `gainedXp` is pending XP that `ApplyXpGain` moves into `xp`. `xp` is reduced by the
        /// required amount on each XP level-up, so it counts progress toward the next level.
        /// </summary>
        [Serializable]
        private class ExperienceData
        {
            public int level;
            public int xp;
            public int gainedXp;
            public int medals;
        }

        /// <summary>
        /// Holds one entry per slot id. An empty slot is an entry whose `id` is empty or null, not
        /// a missing entry, so lookups by slot find something after `EnsureWeaponDataSlots`.
        /// </summary>
        [Serializable]
        private class WeaponsData
        {
            [SerializeField] private List<WeaponData> weapons = new List<WeaponData>(10);

            public int Count => weapons.Count;

            /// <summary>
            /// Adds an empty entry only when none has this slot id, so repeated calls do not
            /// duplicate slots.
            /// </summary>
            public void CheckSlotId(string slot)
            {
                if (!weapons.TryFind(w => w.slotId == slot, out _))
                {
                    weapons.Add(new WeaponData { slotId = slot });
                }
            }

            /// <summary>
            /// Returns the first entry for the slot, or null if the slot has no entry.
            /// </summary>
            public WeaponData GetWeaponData(string slot)
            {
                return weapons.Find(w => w.slotId == slot);
            }

            /// <summary>
            /// Matches on weapon id rather than slot. If the same weapon sits in two slots, the
            /// first entry in list order wins.
            /// </summary>
            public WeaponData GetWeaponData(WeaponSheet sheet)
            {
                if (sheet == null)
                {
                    return null;
                }

                return weapons.Find(w => w.id == sheet.UniqueId);
            }

            /// <summary>
            /// Removes the whole entry, so the slot has no entry until `EnsureWeaponDataSlots` adds
            /// an empty one again.
            /// </summary>
            public WeaponData PopWeaponData(string slot)
            {
                if (slot.IsNullOrEmpty())
                {
                    return null;
                }

                WeaponData entry = weapons.Find(w => w.slotId == slot);
                if (entry != null)
                {
                    weapons.Remove(entry);
                }

                return entry;
            }

            /// <summary>
            /// Adds to every entry, empty slots included.
            /// </summary>
            public void Reload(int magazines)
            {
                foreach (WeaponData weapon in weapons)
                {
                    weapon.magazines += magazines;
                }
            }

            public WeaponData Get(int index)
            {
                return weapons.SafeGetWithDefault(index);
            }
        }

        /// <summary>
        /// One slot's saved weapon: the weapon id, ammo, spare magazines and mod ids. Instances can
        /// be taken from and returned to `StaticPooler`.
        /// </summary>
        [Serializable]
        internal class WeaponData : IPoolable, IDisposable
        {
            public int magazines;
            public string slotId = string.Empty;
            public string id = string.Empty;
            public int ammo = -1;
            public List<string> mods = new List<string>(4);

            public WeaponData()
            { }

            internal WeaponData(WeaponSheet sheet)
            {
                SetSheet(sheet);
            }

            /// <summary>
            /// Exchanges everything except `slotId`, so both entries stay in their own slots while
            /// their contents move. The `mods` lists are swapped by reference, not copied.
            /// </summary>
            internal void Swap(WeaponData swap)
            {
                (id, swap.id) = (swap.id, id);
                (ammo, swap.ammo) = (swap.ammo, ammo);
                (magazines, swap.magazines) = (swap.magazines, magazines);
                (mods, swap.mods) = (swap.mods, mods);
            }

            /// <summary>
            /// A null sheet leaves `id` null, which is how a slot is emptied. Ammo becomes -1 and
            /// magazines 0 on every call. Mods are left alone, so callers that empty a slot clear
            /// `mods` themselves.
            /// </summary>
            public void SetSheet(WeaponSheet sheet)
            {
                id = sheet?.UniqueId;
                ammo = -1;
                magazines = 0;
            }

            /// <summary>
            /// Replaces the whole mod list, skipping entries that `IsNull` reports as null.
            /// </summary>
            public void SetMods(List<WeaponModSheet> mods)
            {
                this.mods.Clear();
                foreach (WeaponModSheet mod in mods)
                {
                    if (!mod.IsNull())
                    {
                        string modId = mod.UniqueId;
                        this.mods.Add(modId);
                    }
                }
            }


            #region IDisposable
            public void Free()
            {
                StaticPooler<WeaponData>.Free(this);
            }

            public void Dispose()
            {
                Free();
            }
            #endregion

            #region IPoolable
            public void Prepare()
            { }

            /// <summary>
            /// Empties the entry completely, including `slotId`, before it goes back into the pool.
            /// </summary>
            public void ResetElement()
            {
                SetSheet(null);
                mods.Clear();
                slotId = null;
            }

            public WeaponData Pool()
            {
                return Pool(out _);
            }

            /// <summary>
            /// Fills a pooled instance with a copy of this entry, including `slotId`. `mods` goes
            /// through `Synchronize` into the pooled instance's own list instead of sharing this
            /// one.
            /// </summary>
            public WeaponData Pool(out WeaponData data)
            {
                data = StaticPooler<WeaponData>.Get();
                data.id = id;
                data.slotId = slotId;
                data.ammo = ammo;
                data.magazines = magazines;
                data.mods.Synchronize(mods);

                return data;
            }
            #endregion
        }

        [Serializable]
        private class AbilityData
        {
            public string id = string.Empty;
        }

        /// <summary>
        /// One bonus per pool id, written and read by `SetAbilityPoolBonus` and
        /// `GetAbilityPoolBonus`.
        /// </summary>
        [Serializable]
        private class LevelUpPoolsData
        {
            public List<LevelUpPoolEntry> entries = new List<LevelUpPoolEntry>(10);
        }
        [Serializable]
        private class LevelUpPoolEntry
        {
            public string poolId;
            public int bonus;
        }

        /// <summary>
        /// Keeps a use counter per ability id. For example, `Add("a")` twice gives `usesLeft` 2.
        /// One `Remove("a")` leaves 1, a second drops the entry, and `GetValue("a")` then returns
        /// 0.
        /// </summary>
        [Serializable]
        private class StrategicAssetsData
        {
            public List<StrategicAssetEntry> entries = new List<StrategicAssetEntry>(10);

            /// <summary>
            /// Increments the first matching entry, or creates one starting at 1.
            /// </summary>
            public void Add(string id)
            {
                foreach (StrategicAssetEntry entry in entries)
                {
                    if (entry.strategicAssetId == id)
                    {
                        ++entry.usesLeft;
                        return;
                    }
                }

                StrategicAssetEntry newEntry = new StrategicAssetEntry
                {
                    strategicAssetId = id,
                    usesLeft = 1
                };
                entries.Add(newEntry);
            }

            /// <summary>
            /// Same effect as `Remove`: one use is taken off.
            /// </summary>
            public void Consume(string id)
            {
                Remove(id);
            }

            public void Remove(string id)
            {
                // Scans from the end and touches only the last matching entry. Removal stops at
                // `usesLeft` <= 0, so an entry never remains at zero through this path.
                for (int i = entries.Count - 1; i >= 0; i--)
                {
                    StrategicAssetEntry entry = entries[i];
                    if (entry.strategicAssetId == id)
                    {
                        --entry.usesLeft;
                        if (entry.usesLeft <= 0)
                        {
                            entries.RemoveAt(i);
                        }
                        return;
                    }
                }
            }

            /// <summary>
            /// Absent ids count as 0 uses.
            /// </summary>
            public int GetValue(string id)
            {
                foreach (StrategicAssetEntry entry in entries)
                {
                    if (entry.strategicAssetId == id)
                    {
                        return entry.usesLeft;
                    }
                }

                return 0;
            }
        }

        [Serializable]
        private class StrategicAssetEntry
        {
            public string strategicAssetId;
            public int usesLeft;
        }

        // -----------------------------------------------------------------
        #region Fields
        [SerializeField] private CharacterList _playerCharacters;
        /// <summary>
        /// Supplies the slot count, the slot ids and the slots valid for a weapon system. It shapes
        /// every character's slot list.
        /// </summary>
        [SerializeField] private WeaponSlotsConstraints _weaponConstraints;
        [SerializeField] private CharacterStartingConfigurationsTable _startingConfigurationsTable;
        /// <summary>
        /// Queried only by `TryGetStartingKitIndex`.
        /// </summary>
        [SerializeField] private CharacterStartingKitRuntimeTable _selectedStartingKit;
        /// <summary>
        /// Chooses between the ability-pool check and the ability-tree check in the private
        /// `CanLevelUp`.
        /// </summary>
        [SerializeField] private Values.BoolValue _levelUpUsePools;
        [SerializeField] private CharacterAbilityTreesTable _abilityTreesTable;
        [SerializeField] private CharacterAbilityPoolsTable _abilityPoolsTable;
        [SerializeField] private AbilitiesTable _abilitiesTable;
        [SerializeField] private AbilityDependencyChainsTable _chainsTable;
        [SerializeField] private AbilitySpecialActionsTable _specialActionsTable;
        /// <summary>
        /// Used, together with `_macro` and `_fullRun`, only by the pool branch of the private
        /// `CanLevelUp`.
        /// </summary>
        [SerializeField] private WeightPerCompletionPerLevelTable _levelUpCompletionWeight;
        [SerializeField] private MacroData _macro;
        [SerializeField] private FullRunData _fullRun;

        /// <summary>
        /// `NonSerialized`, so the party is not stored with the asset itself. It persists only
        /// through `Serialize` and `Deserialize`, and null means no save.
        /// </summary>
        [NonSerialized] private PartyData _data;

        // ILockableUpdateable
        private Action _onUpdateCallback;
        #endregion


        // -----------------------------------------------------------------
        #region Properties
        internal bool HasSave => _data != null;
        /// <summary>
        /// -1 with no save, so it can be told apart from an empty party with 0 characters.
        /// </summary>
        public int Count => HasSave ? Data.characters.Count : -1;
        public CharacterStartingConfigurationsTable StartingConfigurationsTable => _startingConfigurationsTable;
        /// <summary>
        /// Reading this creates an empty tree when `_data` is null, which makes `HasSave` true.
        /// Members that must not start a save test `HasSave` or `_data` before touching it.
        /// </summary>
        private PartyData Data => _data ??= new PartyData();
        #endregion


        // -----------------------------------------------------------------
        #region Methods
        // Characters
        internal CharacterSheet GetCharacter(int characterIndex)
        {
            // `characterIndex` must also be below `Count`, since the list indexer is used
            // directly.
            if (!HasSave || characterIndex < 0)
            {
                return null;
            }

            string characterId = Data.characters[characterIndex].id;
            foreach (CharacterSheet playerCharacter in _playerCharacters.GetValue)
            {
                if (playerCharacter.UniqueId == characterId)
                {
                    return playerCharacter;
                }
            }
            // If a stored id matches no sheet, an error is logged and the first player character
            // is returned instead of null.
            Debug.LogError($"{name} couldn't find a Sheet for {characterId}!", this);

            return _playerCharacters.GetValue[0];
        }

        /// <summary>
        /// Searches all player sheets, not only the party, and works with no save.
        /// </summary>
        internal CharacterSheet GetCharacter(string uniqueId)
        {
            foreach (CharacterSheet sheet in _playerCharacters.GetValue)
            {
                if (sheet.UniqueId == uniqueId)
                {
                    return sheet;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns -1 when there is no save, the sheet is null, or the character is not in the
        /// party. Callers pass this result to `SafeGet`.
        /// </summary>
        internal int GetCharacterIndex(CharacterSheet sheet)
        {
            if (!HasSave || sheet.IsNull())
            {
                return -1;
            }

            for (int i = 0, length = Data.characters.Count; i < length; i++)
            {
                if (Data.characters[i].id == sheet.UniqueId)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The starting-kit overload checks for a save, while the list overload below has no
        /// `HasSave` check.
        /// </summary>
        internal void AddCharacter(CharacterSheet sheet, StartingKit startingConfig)
        {
            if (!HasSave)
            {
                return;
            }

            AddCharacter(sheet, startingConfig.abilities, startingConfig.weapons);
        }

        /// <summary>
        /// Slots are ensured first so that `TryAdd` finds an entry for each valid slot. If no valid
        /// slot is free, a random one is overwritten. With the null inventory passed here, the
        /// displaced weapon is not kept. Abilities are appended in list order.
        /// </summary>
        internal void AddCharacter(CharacterSheet sheet, List<Ability> abilities, List<WeaponSheet> weapons)
        {
            CharacterData data = new CharacterData { id = sheet.UniqueId };
            EnsureWeaponDataSlots(data);
            abilities.ForEach(a => data.abilities.Add(new AbilityData { id = a.UniqueId }));
            weapons.ForEach(w => TryAdd(w, data, null, out _));

            Data.characters.Add(data);

            CallUpdateCallback();
        }

        internal bool Contains(CharacterSheet sheet)
        {
            return GetCharacterIndex(sheet) >= 0;
        }

        internal bool TryGetStartingKitIndex(CharacterSheet sheet, out int index)
        {
            return _selectedStartingKit.TryGetValue(sheet, out index);
        }

        // Weapons
        internal void SetAmmo(CharacterSheet character, string slotId, int weaponAmmo)
        {
            if (!HasSave)
            {
                return;
            }

            WeaponData entry = Data.characters.Find(c => c.id == character.UniqueId).weapons.GetWeaponData(slotId);
            if (entry == null)
            {
                Debug.LogError($"No weapon entry found : {character?.DisplayName} {slotId}", this);
                return;
            }

            entry.ammo = weaponAmmo;
            entry.magazines = 0;

            CallUpdateCallback();
        }

        /// <summary>
        /// Copies saved ammo and magazines out into `config`. Nothing in the save changes, yet the
        /// update callback still fires when the slot exists.
        /// </summary>
        internal void SetCharacterWeaponConfig(WeaponMissionConfig config, int characterIndex, string slot)
        {
            if (!HasSave || characterIndex < 0)
            {
                return;
            }

            WeaponData weaponData = _data.characters[characterIndex].weapons.GetWeaponData(slot);
            if (weaponData != null)
            {
                config.ammo = weaponData.ammo;
                config.magazines = weaponData.magazines;
                CallUpdateCallback();
            }
        }

        /// <summary>
        /// Adds `magazines` to every slot of every party member.
        /// </summary>
        internal void ReloadWeapons(int magazines)
        {
            if (!HasSave)
            {
                return;
            }

            foreach (CharacterData character in Data.characters)
            {
                character.weapons.Reload(magazines);
            }

            CallUpdateCallback();
        }

        /// <summary>
        /// Gives one magazine to each slot of that unit.
        /// </summary>
        internal void ReloadWeapons(CharacterSheet unit)
        {
            if (!HasSave)
            {
                return;
            }

            int characterIndex = GetCharacterIndex(unit);
            Data.characters.SafeGet(characterIndex).weapons.Reload(1);

            CallUpdateCallback();
        }

        /// <summary>
        /// Returns an empty string with no save or a negative index. Returns null when the slot has
        /// no entry, and the stored empty or null id for an empty slot.
        /// </summary>
        internal string GetWeaponId(int characterIndex, string slotId)
        {
            return HasSave && characterIndex >= 0 ? _data?.characters[characterIndex].weapons.GetWeaponData(slotId)?.id : string.Empty;
        }

        /// <summary>
        /// Appends to `mods` without clearing it first. The slot must have an entry.
        /// </summary>
        internal void FillWeaponMod(int characterIndex, string slotId, List<string> mods)
        {
            if (!HasSave || characterIndex < 0)
            {
                return;
            }

            WeaponData data = GetWeaponData(characterIndex, slotId);
            mods.AddRange(data.mods);
        }

        internal WeaponData GetWeaponData(int characterIndex, string slotId)
        {
            return _data != null && characterIndex >= 0 ? _data?.characters[characterIndex].weapons.GetWeaponData(slotId) : null;
        }

        /// <summary>
        /// Returns the slot the weapon went to. A weapon pushed out of a full slot is handed to
        /// `inventory`.
        /// </summary>
        internal string AddWeapon(CharacterSheet character, WeaponSheet weapon, Inventory inventory)
        {
            if (!HasSave)
            {
                return null;
            }

            int characterIndex = GetCharacterIndex(character);
            CharacterData characterData = Data.characters.SafeGet(characterIndex);

            TryAdd(weapon, characterData, inventory, out string slotId);
            CallUpdateCallback();

            return slotId;
        }

        /// <summary>
        /// Overwrites the given slot whatever it held. Because `SetSheet` leaves mods alone, the
        /// slot's existing mods stay on it.
        /// </summary>
        internal string ReplaceWeapon(CharacterSheet character, WeaponSheet weapon, string slotId)
        {
            if (!HasSave)
            {
                return null;
            }

            int characterIndex = GetCharacterIndex(character);
            CharacterData characterData = Data.characters.SafeGet(characterIndex);
            SetWeapon(characterData, weapon, slotId);

            CallUpdateCallback();

            return slotId;
        }

        /// <summary>
        /// Appends the mod id without checking for duplicates.
        /// </summary>
        internal void AddWeaponMod(CharacterSheet character, string slotId, WeaponModSheet mod)
        {
            if (!HasSave)
            {
                return;
            }

            int characterIndex = GetCharacterIndex(character);
            WeaponData data = GetWeaponData(characterIndex, slotId);
            data.mods.Add(mod.UniqueId);

            CallUpdateCallback();
        }

        /// <summary>
        /// Replaces the first occurrence. `modToReplace` must already be on the weapon, since an
        /// `IndexOf` of -1 would be used as the index.
        /// </summary>
        internal void ReplaceWeaponMod(CharacterSheet character, string slotId, WeaponModSheet modToReplace, WeaponModSheet modToAdd)
        {
            if (!HasSave)
            {
                return;
            }

            int characterIndex = GetCharacterIndex(character);
            WeaponData data = GetWeaponData(characterIndex, slotId);
            int index = data.mods.IndexOf(modToReplace.UniqueId);
            data.mods[index] = modToAdd.UniqueId;

            CallUpdateCallback();
        }

        /// <summary>
        /// Removes only the first occurrence of the mod id.
        /// </summary>
        internal void RemoveWeaponMod(CharacterSheet character, string slotId, WeaponModSheet modToRemove)
        {
            if (!HasSave)
            {
                return;
            }

            int characterIndex = GetCharacterIndex(character);
            WeaponData data = GetWeaponData(characterIndex, slotId);
            data.mods.Remove(modToRemove.UniqueId);

            CallUpdateCallback();
        }

        /// <summary>
        /// Exchanges contents between `data` and the slot's entry, for example an outside entry and
        /// the slot's weapon. Both keep their `slotId`.
        /// </summary>
        internal void SwapWeapon(CharacterSheet character, WeaponData data, string slotId)
        {
            if (!HasSave)
            {
                return;
            }

            int characterIndex = GetCharacterIndex(character);
            CharacterData characterData = Data.characters.SafeGet(characterIndex);

            WeaponData weaponData = characterData.weapons.GetWeaponData(slotId);
            data.Swap(weaponData);

            CallUpdateCallback();
        }

        /// <summary>
        /// Empties the first slot holding this weapon's id and clears its mods. The slot entry
        /// itself stays.
        /// </summary>
        internal void RemoveWeapon(CharacterSheet character, WeaponSheet weapon)
        {
            if (!HasSave)
            {
                return;
            }

            WeaponData characterData = Data.characters.Find(c => c.id == character.UniqueId).weapons.GetWeaponData(weapon);
            if (characterData != null)
            {
                characterData.SetSheet(null);
                characterData.mods.Clear();
            }

            CallUpdateCallback();
        }

        /// <summary>
        /// Finds the slot by `weapon.slotId`, not by weapon id.
        /// </summary>
        internal void RemoveWeapon(CharacterSheet character, WeaponData weapon)
        {
            if (!HasSave)
            {
                return;
            }

            WeaponData characterData = Data.characters.Find(c => c.id == character.UniqueId).weapons.GetWeaponData(weapon.slotId);
            if (characterData != null)
            {
                characterData.SetSheet(null);
                characterData.mods.Clear();
            }

            CallUpdateCallback();
        }

        /// <summary>
        /// Returns the removed entry. `emptySlot` receives the fresh empty entry that
        /// `EnsureWeaponDataSlots` created for the same slot.
        /// </summary>
        internal WeaponData PopWeapon(CharacterSheet character, string slotId, out WeaponData emptySlot)
        {
            if (!HasSave)
            {
                emptySlot = null;
                return null;
            }

            int characterIndex = GetCharacterIndex(character);
            CharacterData characterData = Data.characters.SafeGet(characterIndex);

            WeaponData popped = PopWeapon(characterData, slotId);
            emptySlot = characterData.weapons.GetWeaponData(slotId);

            CallUpdateCallback();

            return popped;
        }

        internal void SetWeapon(CharacterSheet character, WeaponSheet sheet, string slotId)
        {
            if (!HasSave)
            {
                return;
            }

            int characterIndex = GetCharacterIndex(character);
            CharacterData characterData = Data.characters.SafeGet(characterIndex);
            SetWeapon(characterData, sheet, slotId);

            CallUpdateCallback();
        }

        internal void SetWeaponMods(CharacterSheet character, string slotId, List<WeaponModSheet> mods)
        {
            if (!HasSave)
            {
                return;
            }

            int characterIndex = GetCharacterIndex(character);
            CharacterData characterData = Data.characters.SafeGet(characterIndex);
            SetWeaponMods(characterData, slotId, mods);

            CallUpdateCallback();
        }

        /// <summary>
        /// Returns 0 with no save or an out-of-range index. Otherwise it equals the number of slot
        /// entries, empty ones included.
        /// </summary>
        internal int WeaponsCount(int characterIndex)
        {
            return _data != null && _data.characters.TryGet(characterIndex, out CharacterData data) ? data.weapons.Count : 0;
        }

        internal WeaponData GetWeaponData(int characterIndex, int weaponIndex)
        {
            return characterIndex >= 0 && weaponIndex >= 0
                ? _data?.characters[characterIndex].weapons.Get(weaponIndex)
                : null;
        }

        // Abilities
        internal void AddNewAbility(int characterIndex, Ability ability)
        {
            if (!HasSave || characterIndex < 0)
            {
                return;
            }

            if (ability == null)
            {
                Debug.LogError($"Trying to add null ability to {GetCharacter(characterIndex).DisplayName}", this);
                return;
            }

            Data.characters[characterIndex].abilities.Add(new AbilityData { id = ability.UniqueId });

            CallUpdateCallback();
        }

        internal void RemoveAbility(int characterIndex, Ability ability)
        {
            if (!HasSave || characterIndex < 0)
            {
                return;
            }

            if (ability == null)
            {
                Debug.LogError($"Trying to remove null ability from {GetCharacter(characterIndex).DisplayName}", this);
                return;
            }

            // Removes every matching entry. Counts of 0 or more than 1 are logged, and listeners
            // are notified either way.
            int count = Data.characters[characterIndex].abilities.RemoveAll(ad => ad.id == ability.UniqueId);
            if (count != 1)
            {
                Debug.LogError($"Trying to remove {ability} from {GetCharacter(characterIndex).DisplayName} but {count} abilities were removed?!", this);
            }

            CallUpdateCallback();
        }

        /// <summary>
        /// -1 means no save or a negative index.
        /// </summary>
        internal int AbilitiesCount(int characterIndex)
        {
            return HasSave && characterIndex >= 0 ? _data.characters[characterIndex].abilities.Count : -1;
        }

        internal string GetAbilityId(int characterIndex, int abilityIndex)
        {
            return HasSave && characterIndex >= 0 && abilityIndex >= 0
                ? _data?.characters[characterIndex].abilities[abilityIndex].id
                : string.Empty;
        }

        /// <summary>
        /// Walks the saved ability ids one by one through the index accessors.
        /// </summary>
        internal bool HasAbility(int characterIndex, Ability ability)
        {
            if (_data == null || ability == null || characterIndex < 0)
            {
                return false;
            }

            for (int i = 0, length = AbilitiesCount(characterIndex); i < length; i++)
            {
                if (GetAbilityId(characterIndex, i) == ability.UniqueId)
                {
                    return true;
                }
            }

            return false;
        }

        // Xp and level
        internal void AddXp(CharacterSheet character, int xp)
        {
            if (_data == null)
            {
                return;
            }

            ExperienceData experience = Data.characters.Find(c => c.id == character.UniqueId).experience;
            experience.gainedXp += xp;

            CallUpdateCallback();
        }

        /// <summary>
        /// Raises both the lifetime total and the unspent count.
        /// </summary>
        internal void AddMedal(CharacterSheet character, int medals)
        {
            if (_data == null)
            {
                return;
            }

            CharacterData data = Data.characters.Find(c => c.id == character.UniqueId);
            data.medals += medals;
            data.experience.medals += medals;

            CallUpdateCallback();
        }

        /// <summary>
        /// Returns the unspent medals that `LevelUp` can consume.
        /// </summary>
        internal int Medals(int characterIndex)
        {
            return _data != null && characterIndex >= 0 ? Data.characters[characterIndex].experience.medals : 0;
        }

        /// <summary>
        /// Returns the lifetime total, which `LevelUp` never reduces.
        /// </summary>
        internal int TotalAssignedMedals(CharacterSheet character)
        {
            if (_data == null)
            {
                return 0;
            }

            int characterIndex = GetCharacterIndex(character);
            CharacterData data = Data.characters.SafeGet(characterIndex);
            return data.medals;
        }

        /// <summary>
        /// For example, with `gainedXp` 30 and `xp` 50, `xp` becomes 80, `gainedXp` becomes 0, and
        /// the method returns 30.
        /// </summary>
        internal int ApplyXpGain(int characterIndex)
        {
            if (_data == null || characterIndex < 0)
            {
                return 0;
            }

            CharacterData character = Data.characters[characterIndex];
            int result = character.experience.gainedXp;
            character.experience.xp += character.experience.gainedXp;
            character.experience.gainedXp = 0;

            CallUpdateCallback();
            return result;
        }

        internal int GetXpGain(int characterIndex)
        {
            return _data != null && characterIndex >= 0 ? Data.characters[characterIndex].experience.gainedXp : 0;
        }

        internal int GetTotalXP(int characterIndex)
        {
            return _data != null && characterIndex >= 0 ? Data.characters[characterIndex].experience.xp : 0;
        }

        internal int GetLevel(int characterIndex)
        {
            return _data != null && Data.characters.InRange(characterIndex) ? Data.characters[characterIndex].experience.level : 0;
        }

        /// <summary>
        /// XP is tried first. With level 2, `xp` 120 and 100 required, the result is level 3 with
        /// `xp` 20. Otherwise, below the level cap, one unspent medal buys the level. The
        /// ability-based check in `CanLevelUp` is not consulted here, and listeners fire even if
        /// nothing changed.
        /// </summary>
        internal void LevelUp(int characterIndex, XpTable xpTable)
        {
            if (_data == null || characterIndex < 0)
            {
                return;
            }

            ExperienceData experience = Data.characters[characterIndex].experience;
            if (xpTable.CanLevelUp(experience.level, experience.xp, out int xpRequired, out bool isLevelMax))
            {
                ++experience.level;
                experience.xp -= xpRequired;
            }
            else if (!isLevelMax && experience.medals > 0)
            {
                ++experience.level;
                --experience.medals;
            }

            CallUpdateCallback();
        }

        /// <summary>
        /// `requiredXp` and `isLevelMax` stay 0 and false on the early exits. Ability availability
        /// is checked before XP, and XP before medals.
        /// </summary>
        internal bool CanLevelUp(int characterIndex, XpTable xpTable, out int requiredXp, out bool isLevelMax)
        {
            requiredXp = 0;
            isLevelMax = false;

            if (_data == null || !_data.characters.InRange(characterIndex))
            {
                return false;
            }

            CharacterSheet sheet = GetCharacter(characterIndex);
            ExperienceData experience = Data.characters[characterIndex].experience;

            if (_data == null
                || characterIndex < 0
                || xpTable.IsNull()
                || !CanLevelUp(characterIndex, sheet, experience.level))
            {
                return false;
            }

            if (xpTable.CanLevelUp(experience.level, experience.xp, out requiredXp, out isLevelMax))
            {
                return true;
            }

            if (isLevelMax)
            {
                return false;
            }

            return experience.medals > 0;
        }

        // Ability pools
        internal void SetAbilityPoolBonus(int characterIndex, AbilityPool pool, int bonus)
        {
            if (_data == null || !Data.characters.InRange(characterIndex))
            {
                return;
            }

            LevelUpPoolsData data = Data.characters[characterIndex].levelUpPools;

            LevelUpPoolEntry entry;
            foreach (var e in data.entries)
            {
                if (e.poolId == pool.UniqueId)
                {
                    e.bonus = bonus;
                    return;
                }
            }

            entry = new LevelUpPoolEntry
            {
                poolId = pool.UniqueId,
                bonus = bonus
            };
            data.entries.Add(entry);
        }

        /// <summary>
        /// Returns 0 when no save exists, the index is out of range, or the pool has no entry.
        /// </summary>
        internal int GetAbilityPoolBonus(int characterIndex, AbilityPool pool)
        {
            if (_data == null || !Data.characters.InRange(characterIndex))
            {
                return 0;
            }

            var entries = Data.characters[characterIndex].levelUpPools.entries;
            foreach (LevelUpPoolEntry entry in entries)
            {
                if (entry.poolId == pool.UniqueId)
                {
                    return entry.bonus;
                }
            }

            return 0;
        }

        // Strategic assets
        public void AddStrategicAsset(SpecialActionProxy strategicAsset)
        {
            if (_data == null || strategicAsset.IsNull() || !_specialActionsTable.TryGetFirstKey(strategicAsset, out Ability ability) || ability.IsNull())
            {
                return;
            }

            Data.strategicAssets.Add(ability.UniqueId);
        }

        /// <summary>
        /// Takes one use from `replaced` and adds one to `by`. Either side is skipped independently
        /// if it is null or unmapped.
        /// </summary>
        public void ReplaceStrategicAsset(SpecialActionProxy replaced, SpecialActionProxy by)
        {
            if (_data == null)
            {
                return;
            }

            if (replaced.IsNotNull() && _specialActionsTable.TryGetFirstKey(replaced, out Ability abilityReplaced) && abilityReplaced.IsNotNull())
            {
                Data.strategicAssets.Remove(abilityReplaced.UniqueId);
            }

            if (by.IsNotNull() && _specialActionsTable.TryGetFirstKey(by, out Ability abilityBy) && abilityBy.IsNotNull())
            {
                Data.strategicAssets.Add(abilityBy.UniqueId);
            }
        }

        public void ClearStrategicAssets()
        {
            if (_data != null)
            {
                Data.strategicAssets.entries.Clear();
                CallUpdateCallback();
            }
        }

        /// <summary>
        /// With no save, a temporary tree is created so that `AddStrategicAsset` accepts the
        /// assets. That tree is discarded after the callback, so the additions are visible only to
        /// listeners during that call.
        /// </summary>
        public void ForceAddStrategicAssets(List<SpecialActionProxy> strategicAssets)
        {
            bool newScenario = _data == null;
            if (newScenario)
            {
                _data = new PartyData();
            }

            foreach (SpecialActionProxy asset in strategicAssets)
            {
                AddStrategicAsset(asset);
            }

            CallUpdateCallback();

            if (newScenario)
            {
                _data = null;
            }
        }

        public void ConsumeStrategicAsset(SpecialActionProxy strategicAsset)
        {
            if (_data == null || strategicAsset.IsNull() || !_specialActionsTable.TryGetFirstKey(strategicAsset, out Ability ability) || ability.IsNull())
            {
                return;
            }

            Data.strategicAssets.Consume(ability.UniqueId);
        }

        /// <summary>
        /// Removes entries with no uses left from the save while listing the rest. Iterating
        /// backwards keeps the removals safe, and ids come out in reverse of stored order.
        /// Disposing the returned pool returns `assetIds`.
        /// </summary>
        public PoolableList<string> PoolStrategicAssets(out List<string> assetIds)
        {
            PoolableList<string> pool = PoolableList<string>.Pool(out assetIds);

            if (_data != null)
            {
                for (int i = Data.strategicAssets.entries.Count - 1; i >= 0; i--)
                {
                    StrategicAssetEntry entry = Data.strategicAssets.entries[i];
                    if (entry.usesLeft <= 0)
                    {
                        Data.strategicAssets.entries.RemoveAt(i);
                        continue;
                    }

                    assetIds.AddNotNullNoDuplicate(entry.strategicAssetId);
                }
            }

            return pool;
        }

        public int GetStrategicAssetUsesLeft(SpecialActionProxy strategicAsset)
        {
            return GetStrategicAssetUsesLeft(strategicAsset, null);
        }

        /// <summary>
        /// Subtracts uses already spent in the current battle from the saved count. For example, 2
        /// saved minus 1 used gives 1. The result can go below zero if more were used than saved.
        /// </summary>
        public int GetStrategicAssetUsesLeft(SpecialActionProxy strategicAsset, AbilityUsesCount abilityUses)
        {
            if (_data == null || strategicAsset.IsNull() || !_specialActionsTable.TryGetFirstKey(strategicAsset, out Ability ability) || ability.IsNull())
            {
                return 0;
            }

            int usesInBattle = abilityUses.IsNull() ? 0 : abilityUses.StrategicAssetUsesCount(strategicAsset);
            int result = Data.strategicAssets.GetValue(ability.UniqueId) - usesInBattle;
            return result;
        }

        public bool CanUseStrategicAsset(SpecialActionProxy strategicAsset, AbilityUsesCount abilityUses)
        {
            int usesLeft = GetStrategicAssetUsesLeft(strategicAsset, abilityUses);
            return usesLeft > 0;
        }

        /// <summary>
        /// Sums uses over all entries. It reads `Data` directly, so with no save it creates an
        /// empty tree and returns 0.
        /// </summary>
        public int GetStrategicAssetCount()
        {
            int count = 0;
            foreach (var entry in Data.strategicAssets.entries)
            {
                count += entry.usesLeft;
            }
            return count;
        }


        #region ISaveable & LockableUpdateable
        /// <summary>
        /// Invokes every listener added through `RegisterUpdateCallback`.
        /// </summary>
        void ILockableUpdateable.CallUpdateCallback() => _onUpdateCallback?.Invoke();

        /// <summary>
        /// `true` adds the callback and `false` removes it.
        /// </summary>
        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle)
                _onUpdateCallback += callback;
            else
                _onUpdateCallback -= callback;
        }

        /// <summary>
        /// Starts an empty save, so `HasSave` becomes true.
        /// </summary>
        public void Clear()
        {
            _data = new PartyData();
        }

        /// <summary>
        /// Reads `Data`, so serializing with no save creates and writes an empty party.
        /// `Deserialize` replaces the whole tree.
        /// </summary>
        public string Serialize() => JsonUtility.ToJson(Data);
        public void Deserialize(string json) => _data = JsonUtility.FromJson<PartyData>(json);
        #endregion
        #endregion


        // -----------------------------------------------------------------
        #region Private methods
        private void EnsureWeaponDataSlots(CharacterData c)
        {
            // Adds any missing slot entry in the constraints' slot order and leaves existing
            // entries untouched.
            for (int i = 0, weaponSlotCount = _weaponConstraints.SlotsCount; i < weaponSlotCount; i++)
            {
                string slotId = _weaponConstraints.SlotId(i);
                c.weapons.CheckSlotId(slotId);
            }
        }

        private void TryAdd(WeaponSheet sheet, CharacterData data, Inventory inventory, out string slotId)
        {
            // Valid slots come from `FillValidSlots` for the weapon's system. The first one whose
            // entry is empty takes the weapon, which assumes each valid slot already has an entry.
            using (PoolableList<string>.Pool(out var validSlotIds))
            {
                _weaponConstraints.FillValidSlots(sheet.System, validSlotIds);
                bool found = false;
                slotId = null;

                foreach (string validSlotId in validSlotIds)
                {
                    WeaponData weaponEntry = data.weapons.GetWeaponData(validSlotId);

                    if (weaponEntry.id.IsNullOrEmpty())
                    {
                        weaponEntry.SetSheet(sheet);

                        found = true;
                        slotId = validSlotId;
                        break;
                    }
                }

                if (!found)
                {
                    // When every valid slot is full, a random valid slot is popped and refilled.
                    // The popped entry keeps its mods, and the refilled slot starts from the fresh
                    // empty entry that `PopWeapon` created.
                    string randomSlotId = validSlotIds.Random();
                    WeaponData popped = PopWeapon(data, randomSlotId);
                    SetWeapon(data, sheet, randomSlotId);
                    slotId = randomSlotId;

                    inventory?.AddWeapon(popped);
                }
            }
        }

        private WeaponData PopWeapon(CharacterData character, string slotId)
        {
            if (!HasSave)
            {
                return null;
            }

            // Re-adding the slot right after the pop keeps one entry per slot.
            WeaponData weapon = character.weapons.PopWeaponData(slotId);
            EnsureWeaponDataSlots(character);
            return weapon;
        }

        private void SetWeapon(CharacterData entry, WeaponSheet sheet, string slotId)
        {
            if (!HasSave || entry == null)
            {
                return;
            }

            WeaponData weaponEntry = entry.weapons.GetWeaponData(slotId);
            if (weaponEntry == null)
            {
                Debug.LogError($"No weapon entry found : {entry?.id} {slotId}", this);
                return;
            }

            weaponEntry.SetSheet(sheet);
        }

        private void SetWeaponMods(CharacterData entry, string slotId, List<WeaponModSheet> mods)
        {
            if (!HasSave || entry == null || entry.weapons == null)
            {
                return;
            }

            WeaponData weaponEntry = entry.weapons.GetWeaponData(slotId);
            if (weaponEntry == null)
            {
                Debug.LogError($"No weapon entry found : {entry?.id} {slotId}", this);
                return;
            }

            weaponEntry.SetMods(mods);
        }

        private bool CanLevelUp(int characterIndex, CharacterSheet sheet, int currentLevel)
        {
            // Pool mode asks the character's pools for a single choice at the next level, given
            // learned and locked abilities and region completion. Leveling is allowed only if that
            // first pick carries an ability.
            if (_levelUpUsePools.GetValue)
            {
                if (_abilityPoolsTable.IsNull() || !_abilityPoolsTable.TryGetAbilityPools(sheet, out AbilityPools pools))
                {
                    return false;
                }

                int newLevel = currentLevel + 1;
                using (this.PoolAbilities(_abilitiesTable, characterIndex, out List<Ability> learnedAbilities))
                using (_macro.PoolLockedAbilities(sheet.UniqueId, out var lockedAbilities))
                using (PoolableDictionary<AbilityPool, int>.Pool(out Dictionary<AbilityPool, int> bonusPerPool))
                using (PoolableList<LevelUpPick>.Pool(out List<LevelUpPick> levelUpPicks))
                {
                    int regionCompletedCount = _fullRun.GetRegionCompletedCount();
                    WeightModifierPerLevel weightModifierPerLevel = _levelUpCompletionWeight.GetWeightPerLevel(regionCompletedCount);

                    pools.FillChoices(newLevel, learnedAbilities, _chainsTable, 1, bonusPerPool, weightModifierPerLevel, lockedAbilities, levelUpPicks, out bool _);
                    return !levelUpPicks.IsNullOrEmpty() && !levelUpPicks.SafeGet(0).ability.IsNull();
                }
            }

            else
            {
                if (_abilityTreesTable.IsNull() || !_abilityTreesTable.TryGetAbilityTree(sheet, out AbilityTree tree))
                {
                    return false;
                }

                // Tree mode only requires that the tree's `LevelMax` is above the current level.
                return tree.LevelMax > currentLevel;
            }
        }

        internal void CallUpdateCallback()
        {
            // Hands off to the `TryCallUpdateCallbackOrDelay` extension instead of invoking
            // `_onUpdateCallback` directly.
            this.TryCallUpdateCallbackOrDelay();
        }
        #endregion
    }
}
