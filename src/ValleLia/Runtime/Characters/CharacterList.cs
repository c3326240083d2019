using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using Values;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// A list of character sheets (the playable characters, a team...).
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterList", menuName = "ValleLia/Characters/CharacterList")]
    public class CharacterList : ListValue<CharacterSheet>
    {
        [NonSerialized] private List<AsyncOperationHandle<CharacterAnimationsTable>> _animationTables;

        /// <summary>Loads each character's animation table (by its prefix), kept until released.</summary>
        public IEnumerator LoadAnimationTables()
        {
            ReleaseAnimationTables();
            _animationTables = new List<AsyncOperationHandle<CharacterAnimationsTable>>();
            foreach (CharacterSheet sheet in GetValue)
            {
                if (sheet == null) continue;
                var handle = CharacterAnimationsTable.LoadAsync(sheet.Prefix);
                _animationTables.Add(handle);
                yield return handle;
            }
        }

        public void ReleaseAnimationTables()
        {
            _animationTables?.ForEach(Addressables.Release);
            _animationTables = null;
        }

        /// <summary>The character an interlocutor id names, maybe with more (<see cref="CharacterSheet.TryMatchWeak"/>).</summary>
        public bool TryGetSheetWeakId(string id, out CharacterSheet sheet)
        {
            sheet = GetValue.Find(s => s != null && s.TryMatchWeak(id, StringComparison.OrdinalIgnoreCase));
            return sheet != null;
        }

        public bool TryGetSheet(string uniqueId, out CharacterSheet sheet)
        {
            sheet = GetValue.Find(s => s != null && s.UniqueId == uniqueId);
            return sheet != null;
        }

        /// <summary>Adds the sheets, calling the listeners once.</summary>
        public void AddRange(List<CharacterSheet> sheets)
        {
            _value.AddRange(sheets);
            CallUpdate();
        }
    }
}
