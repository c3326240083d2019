/*
 * Epilogue asset holding an illustration reference, localized text lines and music, plus a runtime
 * played flag that the story-arc table saves and restores.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Audio;
using System.Collections.Generic;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public class Epilogue : RentetorScriptableObject
    {
        /// <summary>
        /// Ordered localized lines; uniqueId is the key handed to FillByKey when gathering them
        /// from a string table.
        /// </summary>
        [System.Serializable]
        private class NarrationText
        {
            public List<LocalizedStringHandler> lines;
            public string uniqueId = "epilogue_";

            /// <summary>
            /// Adds a handler for each table entry that FillByKey selects for uniqueId and that
            /// lines lacks, referencing the table by its collection GUID, then sorts lines by key.
            /// With lines holding epilogue_2 and matching entries epilogue_1 and epilogue_2, only
            /// epilogue_1 is added, and the result is epilogue_1, epilogue_2.
            /// </summary>
            private void FillDialogById(UnityEngine.Localization.Tables.SharedTableData table)
            {
                var key = (UnityEngine.Localization.Tables.TableReference)table.TableCollectionNameGuid;

                var entries = new List<UnityEngine.Localization.Tables.SharedTableData.SharedTableEntry>();
                Rentetor.Tools.Localization.LocalizationExtensions.FillByKey(table, uniqueId, entries);
                Rentetor.Tools.Localization.LocalizationExtensions.SortByKey(entries);
                foreach (var entry in entries)
                {
                    if (lines.TryFind(l => l.GetKey() == entry.Key, out var found) == false)
                    {
                        var handler = new LocalizedStringHandler(key, entry.Key);
                        lines.Add(handler);
                    }
                }

                // Sorting the whole list puts existing and new lines into a single key order;
                // string.CompareTo is culture-sensitive.
                lines.Sort((a, b) => a.GetKey().CompareTo(b.GetKey()));
            }
        }

        [SerializeField]
        private AssetReferenceAtlasedSprite _illustrationReference;
        [SerializeField]
        private NarrationText _text;
        [SerializeField]
        private AudioEvent _music;

        public AssetReferenceAtlasedSprite IllustrationReference => _illustrationReference;
        public bool HasBeenPlayed { get; set; }
        public IReadOnlyList<LocalizedStringHandler> Texts => _text.lines;
        public AudioEvent Music => _music;

        /// <summary>
        /// Same effect as assigning HasBeenPlayed.
        /// </summary>
        public void SetPlayed(bool played)
        {
            HasBeenPlayed = played;
        }
    }
}
