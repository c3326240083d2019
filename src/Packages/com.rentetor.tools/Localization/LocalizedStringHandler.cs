using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.Tables;

namespace Rentetor.Tools.Localization
{
    /// <summary>A localized text: a table entry, giving its text in the language in use (its key when no table holds it).</summary>
    [Serializable]
    public class LocalizedStringHandler
    {
        [SerializeField] private LocalizedString _string = new LocalizedString();

        public LocalizedStringHandler()
        {
        }

        public LocalizedStringHandler(TableReference table, string key) => _string = new LocalizedString(table, key);

        /// <summary>A variable of the text, put in for its {name}.</summary>
        public IVariable this[string name]
        {
            get => _string[name];
            set => _string[name] = value;
        }

        public string GetKey()
        {
            TryGetSharedEntry(out SharedTableData table, out _);
            return _string.TableEntryReference.ResolveKeyName(table);
        }

        public string GetLocalizedString(bool warnIfMissing = false)
        {
            if (warnIfMissing && !TryGetSharedEntry(out _, out _))
            {
                Debug.LogWarning($"No localized entry for {_string}");
            }
            return _string.GetLocalizedString();
        }

        /// <summary>Gives the text in the language in use to <paramref name="text"/> once its table is loaded.</summary>
        public IEnumerator GetLocalizedStringAsync(PoolableWrapper<string> text)
        {
            text.value = GetLocalizedString();
            yield break;
        }

        /// <summary>The id of the entry's tag of type <typeparamref name="T"/> (its speaker's animation...), when it has one.</summary>
        public bool TryGetTag<T>(out string id) where T : IdTag
        {
            id = null;
            return TryGetSharedEntry(out _, out SharedTableData.SharedTableEntry entry) && entry.TryGetIdTag(out id, out T _);
        }

        /// <summary>True when a table holds the entry.</summary>
        public bool IsValid() => TryGetSharedEntry(out _, out _);

        /// <summary>The shared keys of the entry's table and the entry among them.</summary>
        public bool TryGetSharedEntry(out SharedTableData table, out SharedTableData.SharedTableEntry entry)
        {
            table = LocalizationSettings.StringDatabase.GetTable(_string.TableReference)?.SharedData;
            entry = table?.GetEntryFromReference(_string.TableEntryReference);
            return entry != null;
        }
    }
}
