/*
 * Maps character sheets to the dialog condition that unlocks them. IsUnlocked and HasCondition
 * read this map by sheet, and TryGetKey reads it backwards from a condition. FillLocked adds each
 * unmet condition to an achievements map, labelled "Unlock" plus the character's localized name,
 * in the same format BarracksPriceTable uses with "Package" for kits.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "CharacterUnlockConditionsTabletable.asset", menuName = "MetalSlug/Macro/Characters/CharacterUnlockConditionsTable")]
    public class CharacterUnlockConditionsTable : RentetorScriptableObject
    {
        [Serializable]
        private class CharacterSheetUnlockCondition : Pair<CharacterSheet, SavableDialogCondition>
        {

        }
        [Serializable]
        private class SerializedCharacterSheetUnlockConditionDictionary : SerializedDictionary<CharacterSheet, SavableDialogCondition, CharacterSheetUnlockCondition>
        {

        }
        [SerializeField]
        private SerializedCharacterSheetUnlockConditionDictionary _entries;
        internal bool IsUnlocked(CharacterSheet sheet)
        {
            if (sheet.IsNull())
            {
                return true;
            }
            // Null sheets and sheets without an entry count as unlocked; a mapped sheet is
            // unlocked only once its condition is valid.
            return !_entries.TryGetValue(sheet, out var value) || value.IsValid;
        }

        internal bool HasCondition(CharacterSheet sheet)
        {
            if (sheet.IsNotNull() && _entries.TryGetValue(sheet, out var value) && value.IsNotNull())
            {
                return true;
            }
            return false;
        }

        internal bool TryGetKey(SavableDialogCondition condition, out CharacterSheet sheet)
        {
            // When several characters share a condition, only the first matching key in
            // enumeration order is returned.
            var sheets = _entries.GetKeysWithValue(condition);
            if (!sheets.IsNullOrEmpty())
            {
                using var enu = sheets.GetEnumerator();
                enu.MoveNext();
                sheet = enu.Current;
                return true;
            }
            sheet = null;
            return false;
        }
        internal bool TryGetValue(CharacterSheet sheet, out SavableDialogCondition condition)
            => _entries.TryGetValue(sheet, out condition);

        internal void FillLocked(Dictionary<SavableDialogCondition, string> achievements)
        {
            foreach (var item in _entries)
            {
                // Entries with no condition assigned are skipped, so they are never listed as
                // locked.
                if(item.Value.IsNotNull() &&  !item.Value.Valid)
                {
                    achievements[item.Value] = "Unlock "+item.Key.LocalizedDisplayName.GetLocalizedString();
                }
            }
        }
    }
}
