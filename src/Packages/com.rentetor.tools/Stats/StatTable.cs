/*
 * Keeps one integer count per pair of key asset and Statistic, as a list of entries that name both
 * assets, and saves and restores it as JSON through ISaveable. Every read and write goes through
 * Find, which matches on the two names and, for a write, first appends a zero entry when the pair
 * is new.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.Stats
{
    /// <summary>Counts each <see cref="Statistic"/> per key (keys and stats saved by asset name).</summary>
    public abstract class StatTable<TKey> : RentetorScriptableObject, ISaveable where TKey : UnityEngine.Object
    {
        [Serializable]
        private class Entry
        {
            /// <summary>
            /// These are asset names, so two keys with the same name share one count.
            /// </summary>
            public string key;
            public string stat;
            public int count;
        }

        [Serializable]
        private class Data
        {
            public List<Entry> entries = new List<Entry>();
        }

        [NonSerialized] private Data _data;
        private Data SaveData => _data ??= new Data();

        private Entry Find(TKey key, Statistic stat, bool create)
        {
            // A null key or stat yields null, so reads report nothing and writes are dropped.
            if (key == null || stat == null) return null;
            Entry entry = SaveData.entries.Find(e => e.key == key.name && e.stat == stat.name);
            if (entry == null && create)
            {
                entry = new Entry { key = key.name, stat = stat.name };
                SaveData.entries.Add(entry);
            }
            return entry;
        }

        public bool TryGetStat(TKey key, Statistic stat, out int count)
        {
            Entry entry = Find(key, stat, false);
            // A missing pair reads as 0 but returns false, so callers can tell an unset pair from
            // a zero count.
            count = entry?.count ?? 0;
            return entry != null;
        }

        public void AddStat(TKey key, Statistic stat, int amount)
        {
            Entry entry = Find(key, stat, true);
            // For example, AddStat(k, s, 3) twice on a new pair leaves a count of 6.
            if (entry != null) entry.count += amount;
        }

        public void SetStat(TKey key, Statistic stat, int count)
        {
            Entry entry = Find(key, stat, true);
            if (entry != null) entry.count = count;
        }

        public void Clear() => _data = new Data();
        public string Serialize() => JsonUtility.ToJson(SaveData);
        public void Deserialize(string json) => _data = JsonUtility.FromJson<Data>(json) ?? new Data();
    }
}
