/*
 * Holds the player's narrative progress as one JSON save: how many times each dialog was read,
 * which savable conditions are valid, and per-character story arc state. Read counts are updated
 * live in the in-memory data, while condition and story arc state live in their own tables and are
 * copied into the data only when Serialize runs. Deserialize replaces the data wholesale, then
 * pushes the saved state back into those tables, conditions first and story arcs second. The data
 * object is created only when something must be written, so readers treat a missing object as no
 * progress.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "NarrationSaveData", menuName = "MetalSlug/PlayerRun/Narration/NarrationSaveData")]
    public class NarrationSaveData : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        class Data
        {
            public List<DialogData> dialogs = new List<DialogData>(64);
            public List<ConditionDialogData> conditions = new List<ConditionDialogData>(64);
            public StoryArcsData storyArcs = new StoryArcsData();
        }

        // Created lazily on first access
        [NonSerialized] Data _data;
        /// <summary>
        /// Write paths go through here so the data exists before they add to it; read paths use
        /// _data directly and treat null as empty.
        /// </summary>
        private Data SaveData => _data ??= new Data();

        [SerializeField] private List<SavableDialogConditionsTable> _allConditionTables;
        [SerializeField] CharacterStoryArcsTable _storyArcsTable;

        #region Progression Read
        /// <summary>
        /// Returns false with count 0 for a null or empty id or an unknown dialog; a found entry
        /// whose readCount is 0 also returns false.
        /// </summary>
        public bool IsDialogReaded(string dialogId, out int count)
        {
            count = 0;
            if (dialogId.IsNullOrEmpty() || !TryGetReadDialogData(dialogId, out DialogData dialog)) return false;
            count = dialog.readCount;
            return count > 0;
        }

        public void FillReadedDialogs(ICollection<string> readed)
        {
            // Reads _data rather than SaveData so listing read dialogs never creates an empty save
            // object.
            var list = _data?.dialogs;
            if (list.IsNullOrEmpty()) return;
            foreach (var data in list)
            {
                if (data.readCount > 0) readed.Add(data.dialogId);
            }
        }

        internal void MarkDialogAsRead(string dialogId)
        {
            if (dialogId.IsNullOrEmpty()) return;
            // The first call creates an entry with readCount 0, so the count becomes 1; each later
            // call adds one.
            ++GetOrCreateReadDialogData(dialogId).readCount;
        }
        #endregion

        public void Clear()
        {
            _data = new Data();
        }
        public string Serialize()
        {
            // Table state is copied into the data before conversion, because conditions and story
            // arcs are not kept in the data between saves.
            SaveStoryArcs();
            SaveConditions();
            return JsonUtility.ToJson(SaveData);
        }
        public void Deserialize(string json)
        {
            // In-memory read counts are dropped in favour of the JSON ones before the tables are
            // restored from it.
            _data = JsonUtility.FromJson<Data>(json);
            LoadConditions();
            LoadStoryArcs();
        }

        void SaveConditions()
        {
            using (PoolAllConditions(out var list))
            {
                foreach (var condition in list)
                {
                    var id = condition.UniqueId;
                    // A valid id is added once, since the lookup finds an existing entry, and an
                    // invalid id is removed if present; ids of conditions in no table are left as
                    // they are.
                    if (condition.IsValid) GetOrCreateValidConditionData(id);
                    else RemoveValidConditionData(id);
                }
            }
        }
        void LoadConditions()
        {
            using (PoolAllConditions(out var list))
            using (PoolValidConditions(out var validSet))
            {
                foreach (var condition in list)
                {
                    // Every condition from every table is restored, so one whose id is absent from
                    // the save, or any condition when there is no data, is restored as invalid.
                    var isValid = validSet.Contains(condition.UniqueId);
                    condition.Restore(isValid);
                }
            }
        }

        private void SaveStoryArcs()
        {
            // A fresh arcs object is filled so arcs no longer in the table are not carried over
            // from an earlier save.
            SaveData.storyArcs = new StoryArcsData();
            _storyArcsTable.Fill(SaveData.storyArcs);
        }
        private void LoadStoryArcs()
        {
            _storyArcsTable.Restore(SaveData.storyArcs);
        }

        PoolableList<SavableDialogCondition> PoolAllConditions(out List<SavableDialogCondition> list)
        {
            // The returned pool owns the list; callers wrap it in using so the list is released
            // when the block ends.
            var pool = PoolableList<SavableDialogCondition>.Pool(out list);
            foreach (var table in _allConditionTables) table.FillConditions(list);
            return pool;
        }

        private PoolableHashSet<string> PoolValidConditions(out HashSet<string> hashset)
        {
            var pool = PoolableHashSet<string>.Pool(out hashset);
            // With no data the set stays empty, which LoadConditions reads as every condition
            // being invalid.
            if (_data == null) return pool;
            foreach (var dialog in _data.conditions) hashset.Add(dialog.conditionId);
            return pool;
        }


        #region Data Utils
        bool TryGetReadDialogData(string dialogId, out DialogData dialog)
        {
            if (_data == null)
            {
                dialog = null;
                return false;
            }
            // Linear search; string == is ordinal, so ids must match exactly, case included.
            foreach (var data in _data.dialogs)
            {
                if (data.dialogId == dialogId)
                {
                    dialog = data;
                    return true;
                }
            }
            dialog = null;
            return false;
        }
        DialogData GetOrCreateReadDialogData(string dialogId)
        {
            if (!TryGetReadDialogData(dialogId, out var dialog))
            {
                SaveData.dialogs.Add(dialog = new DialogData { dialogId = dialogId });
            }
            return dialog;
        }

        bool TryGetValidConditionData(string conditionId, out ConditionDialogData condition, out int index)
        {
            if (_data == null)
            {
                condition = null;
                index = -1;
                return false;
            }
            // The index is reported too so RemoveValidConditionData can remove by position without
            // a second search.
            for (int i = 0; i < _data.conditions.Count; i++)
            {
                var data = _data.conditions[i];
                if (data.conditionId == conditionId)
                {
                    condition = data;
                    index = i;
                    return true;
                }
            }
            condition = null;
            index = -1;
            return false;
        }

        ConditionDialogData GetOrCreateValidConditionData(string conditionId)
        {
            if (!TryGetValidConditionData(conditionId, out var condition, out _))
            {
                SaveData.conditions.Add(condition = new ConditionDialogData { conditionId = conditionId });
            }
            return condition;
        }
        void RemoveValidConditionData(string conditionId)
        {
            if (!TryGetValidConditionData(conditionId, out var _, out var index)) return;
            _data.conditions.RemoveAt(index);
        }
        #endregion


        // All serializable data stored by the game to save the player's narrative progression
        // Note that some of this data isn't strictly speaking dialog or narrative related,
        // But it felt right to append them at this place.
        [Serializable]
        internal class DialogData
        {
            public string dialogId;
            public int readCount;
        }
        [Serializable]
        internal class ConditionDialogData
        {
            public string conditionId;
        }
        [Serializable]
        internal class StoryArcsData
        {
            public List<StoryArc> arcs = new List<StoryArc>(10);
        }
        [Serializable]
        internal class StoryArc
        {
            public string characterId;
            public bool playedEpilogue;
            public List<StoryDialogData> dialogs = new List<StoryDialogData>(20);
        }
        [Serializable]
        internal class StoryDialogData
        {
            public string dialogId;
            public bool conditionValid;
            public bool hasBeenPlayed;
        }
    }
}
