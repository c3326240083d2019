/*
 * Maps mission narration tags to dialog lists; FillDialogs gathers the dialogs for a given set of
 * tags into the caller's list.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

using Rentetor.ValleLia.Missions;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "MissionDialogByTagTable", menuName = "MetalSlug/PlayerRun/Narration/MissionDialogByTagTable")]
    public class MissionDialogByTagTable : RentetorScriptableObject
    {
        [System.Serializable]
        private class MissionDialog
        {
            public List<Dialog> Dialogs = new List<Dialog>();
        }

        [System.Serializable]
        private class TagDialogPair : Pair<MissionNarrationTag, MissionDialog> { }

        [System.Serializable]
        private class DialogByTagTable : SerializedDictionary<MissionNarrationTag, MissionDialog, TagDialogPair> { }

        [SerializeField]
        private DialogByTagTable _table;

        /// <summary>
        /// Appends the dialogs of every tag found in the table, in tag order. Unknown tags are
        /// skipped, nulls are dropped and a dialog already present is not added again, so tags A
        /// and B that both list dialog D add D once.
        /// </summary>
        public void FillDialogs(List<MissionNarrationTag> tags, List<Dialog> dialogs)
        {
            foreach (var tag in tags)
            {
                if (_table.TryGetValue(tag, out var mission))
                {
                    dialogs.AddRangeNotNullNoDuplicate(mission.Dialogs);
                }
            }
        }

        private void OnValueChange()
        {
        }
    }
}
