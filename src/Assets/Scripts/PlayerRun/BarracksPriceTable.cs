/*
 * Holds barracks prices for player characters: a credit cost to unlock each character, and a list
 * of starting kit prices per character whose entries may carry an unlock condition. It also holds
 * one prestige price list indexed by level, shared by every character. Lookups by unique id
 * resolve the sheet through the character list and then use the sheet overloads, returning false
 * when either step finds nothing. The condition lookups walk the per-character
 * CharacterBarracksPrice entries to find which character and kit a condition unlocks, or which
 * conditions are still unmet, and CharacterMacroPrice holds each single price.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools.Generic;
using Values;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "BarracksPriceTabletable.asset", menuName = "MetalSlug/Macro/Barracks/BarracksPriceTable")]
    public class BarracksPriceTable : RentetorScriptableObject
    {
        [SerializeField]
        private CharacterList _playerList;
        [SerializeField]
        private CharacterMacroPriceListValueRef _prestigesPrices;
        [SerializeField]
        private SerializedDictionary<CharacterSheet, CharacterBarracksPrice> _entries;
        [SerializeField]
        private AbilityUnlockConditionsTable _abilityUnlock;
        #region Logic
        internal bool TryGetCharacterPrice(string uniqueId, out int credits)
        {
            credits = 0;
            // Short-circuits when the id matches no sheet, leaving credits at 0 and returning
            // false.
            return TryGetSheet(uniqueId, out var sheet)
                && TryGetCharacterPrice(sheet, out credits);
        }
        internal bool TryGetCharacterPrice(CharacterSheet sheet, out int credits)
        {
            credits = 0;
            if(!_entries.TryGetValue(sheet,out CharacterBarracksPrice price))
            {
                return false;
            }
            credits = price.UnlockCharacterPrice.SafeGetOrDefault();
            // True means the character has an entry, even if its unlock cost is 0.
            return true;
        }
        internal bool TryGetPrestigeCharacterPrice(string uniqueId, int level, out CharacterMacroPrice price)
        {
            CharacterSheet sheet = null;
            return TryGetPrestigeCharacterPrice(sheet, level, out price);
        }
        internal bool TryGetPrestigeCharacterPrice(CharacterSheet sheet, int level, out CharacterMacroPrice price)
        {
            price = default;
            // Character param ignored for now
            var prices = _prestigesPrices.SafeGetOrDefault();
            price = prices.SafeGetWithDefault(level);
            // A level whose price has neither tokens nor credits counts as having no prestige
            // price, so the call returns false.
            return price.Token > 0 || price.Credit > 0;
        }
        internal bool TryGetStartingKitPrice(string uniqueId, int kitIndex, out CharacterMacroPrice price)
        {
            price = default;
            return TryGetSheet(uniqueId, out CharacterSheet sheet)
                && TryGetStartingKitPrice(sheet, kitIndex, out price);
        }
        internal bool TryGetStartingKitPrice(CharacterSheet sheet, int kitIndex, out CharacterMacroPrice price)
        {
            price = default;
            if(!_entries.TryGetValue(sheet, out CharacterBarracksPrice entry))
            {
                return false;
            }
            price = entry.GetKitPrice(kitIndex);
            // Unlike prestige, a kit with a condition counts as priced even when it costs nothing,
            // so condition-only kits still return true.
            return price.Token > 0 || price.Credit > 0 || price.Condition.IsNotNull();
        }
        /// <summary>
        /// Returns the first character, in dictionary enumeration order, that has a kit with this
        /// condition; on a miss both outputs are reset to null and -1.
        /// </summary>
        internal bool TryGetStartingKit(SavableDialogCondition condition, out CharacterSheet character, out int kitIndex)
        {
            foreach (var item in _entries)
            {
                character = item.Key;
                if (item.Value.TryGet(condition, out kitIndex))
                {
                    return true;
                }
            }
            character = null;
            kitIndex = -1;
            return false;
        }

        internal void FillLocked(Dictionary<SavableDialogCondition, string> achievements)
        {
            foreach (var item in _entries)
            {
                if (item.Value.TryGetLockedAchievement(out var condition))
                {
                    // Conditions are the keys, so a condition shared by several characters keeps
                    // the label of the last one enumerated.
                    achievements[condition] = "Package "+item.Key.LocalizedDisplayName.GetLocalizedString();
                }
            }
        }

        private bool TryGetSheet(string uniqueId, out CharacterSheet sheet)
            => _playerList.TryGetSheet(uniqueId, out sheet);
        /// <summary>
        /// Adds an empty price entry for each listed character missing from the table and leaves
        /// existing entries as they are.
        /// </summary>
        private void FillEntriesForAllCharacters()
        {
            var list = _playerList.SafeGetValue();
            if (list.IsNullOrEmpty())
            {
                return;
            }
            foreach (CharacterSheet sheet in list)
            { 
                if (!_entries.ContainsKey(sheet))
                {
                    _entries.Add(sheet, new CharacterBarracksPrice());
                }
            }
        }
        #endregion
        #region Classes

        [Serializable]
        private class CharacterBarracksPrice
        {
            [SerializeField]
            private IntValueRef _unlockCharacterPrice;
            [SerializeField]
            private CharacterMacroPriceListValueRef _unlockKitPrices;
            #region Properties
            public IntValueRef UnlockCharacterPrice
            {
                get
                {
                    return _unlockCharacterPrice;
                }
                set
                {
                    _unlockCharacterPrice = value;
                }
            }
            #endregion
            #region Public logic
            public CharacterMacroPrice GetKitPrice(int kitindex)
            {
                var list = _unlockKitPrices.SafeGetOrDefault();
               return list.SafeGetWithDefault(kitindex);
            }
            public bool Contains(SavableDialogCondition condition)
                => TryGet(condition, out var _);
            public bool TryGet(SavableDialogCondition condition, out int kitIndex)
            {
                kitIndex = -1;
                // Guards against an unassigned reference or a reference without a list, so a
                // character with no kits matches nothing.
                if(_unlockKitPrices == null || _unlockKitPrices.GetValue == null)
                {
                    return false;
                }
                // The index returned is the kit's position in the price list, the same kitIndex
                // that GetKitPrice takes, and the first kit with that condition wins.
                for (int i = 0; i < _unlockKitPrices.GetValue.Count; i++)
                {
                    if(_unlockKitPrices.GetValue[i].Condition == condition)
                    {
                        kitIndex = i;
                        return true;
                    }
                }
                return false;
            }

            internal bool TryGetLockedAchievement(out SavableDialogCondition achievement)
            {
                achievement = null;
                if(_unlockKitPrices == null || _unlockKitPrices.GetValue == null)
                {
                    return false;
                }
                // Reports only the first kit whose condition is set but not yet met, so FillLocked
                // adds at most one entry per character.
                foreach (var item in _unlockKitPrices.GetValue)
                {
                    if(item.Condition.IsNotNull() && !item.Condition.IsValid)
                    {
                        achievement = item.Condition;
                        return true;
                    }
                }
                return false;
            }

            #endregion
        }
        #endregion
    }
    [Serializable]
    internal struct CharacterMacroPrice
    {
        [SerializeField, Tooltip("Credits")]
        private int _credit;
        /// <summary>
        /// Tokens are hidden in the inspector but still serialised, and the price checks still
        /// count them.
        /// </summary>
        [SerializeField, HideInInspector, Tooltip("Token")]
        private int _token;
        [SerializeField]
        private SavableDialogCondition _condition;

        public int Credit { get => _credit; set => _credit = value; }
        public int Token { get => _token; set => _token = value; }
        public SavableDialogCondition Condition { get => _condition; set => _condition = value; }
        /// <summary>
        /// Met when there is no condition or the condition is valid, whereas HasValidCondition
        /// needs a condition to exist.
        /// </summary>
        public bool ConditionValid => Condition.IsNull() || Condition.IsValid;
        public bool HasValidCondition => Condition.IsNotNull() && Condition.IsValid;

        /// <summary>
        /// A price is free only when it costs nothing and carries no condition, so a kit with a met
        /// condition is still not free.
        /// </summary>
        public bool IsFree() => _credit <= 0 && _token <= 0 && _condition.IsNull();
    }

    /// <summary>
    /// Asset type for a list of prices; CharacterMacroPriceListValueRef names it as the value asset
    /// behind the prestige and kit price lists.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterMacroPrices.price.list.asset", menuName = "MetalSlug/Macro/Barracks/ListCharacterMacroPrice")]
    internal class CharacterMacroPriceListValue : ListValue<CharacterMacroPrice>
    {

    }
    [Serializable]
    internal class CharacterMacroPriceListValueRef : ValueReference<List<CharacterMacroPrice>, CharacterMacroPriceListValue>
    {
        public CharacterMacroPriceListValueRef(List<CharacterMacroPrice> value) : base(value)
        {
        }
    }
    [CreateAssetMenu(fileName = "CharacterMacroPrice.price.asset", menuName = "MetalSlug/Macro/Barracks/CharacterMacroPrice")]
    internal class CharacterMacroPriceValue : Value<CharacterMacroPrice>
    {

    }
    [Serializable]
    internal class CharacterMacroPriceValueRef : ValueReference<CharacterMacroPrice, CharacterMacroPriceValue>
    {
        public CharacterMacroPriceValueRef(CharacterMacroPrice value) : base(value)
        {
        }
    }
}
