/*
 * Maps each character sheet to its story arc in a serialized dictionary and answers the narration
 * queries built on it: which unit has a dialog to play, which arc owns a condition, which
 * epilogues can be shown and which conditions are still locked. It also moves dialog progress to
 * and from save data. Fill writes one saved arc per entry. Restore first marks every dialog
 * unplayed, then applies saved values matched by character id and dialog id. Several methods hand
 * out pooled lists; the caller owns the returned PoolableList handle and must dispose it to return
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Rentetor.Tools;
using Rentetor.ValleLia.Characters;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "CharacterStoryArcsTable", menuName = "MetalSlug/PlayerRun/Narration/ObsoleteCharacterStoryArcsTable")]
    public class CharacterStoryArcsTable : RentetorScriptableObject
    {
        [System.Serializable]
        private class CharacterStoryArcPair : Pair<CharacterSheet, CharacterStoryArc> { }

        [System.Serializable]
        private class CharacterStoryArcDictionary : SerializedDictionary<CharacterSheet, CharacterStoryArc, CharacterStoryArcPair> { }

        [SerializeField]
        private CharacterStoryArcDictionary _entries;

        /// <summary>
        /// Walks playerUnits in order and returns the first unit whose arc yields a dialog; null
        /// sheets and sheets without an arc are skipped, and on failure both outputs are null.
        /// </summary>
        internal bool TryGetDialog(List<CharacterSheet> playerUnits, out CharacterSheet character, out ConditionalStoryArcDialog dialog)
        {
            foreach (var sheet in playerUnits)
            {
                if (sheet != null && _entries.TryGetValue(sheet, out var storyArc))
                {
                    if (storyArc.TryGetDialog(out dialog))
                    {
                        character = sheet;
                        return true;
                    }
                }
            }

            character = null;
            dialog = null;

            return false;
        }

        internal void Restore(NarrationSaveData.StoryArcsData data)
        {
            // The first pass resets every dialog of every arc to unplayed, so dialogs absent from
            // the save end up unplayed; epilogue flags are not touched here.
            foreach (var pair in _entries)
            {
                using (PoolableList<ConditionalStoryArcDialog>.Pool(out var dialogs))
                {
                    pair.Value.Fill(dialogs);
                    foreach (var dialog in dialogs)
                    {
                        dialog.Restore(false);
                    }
                }
            }

            // Each saved arc is applied to the first entry whose character UniqueId equals its
            // characterId; saved arcs with no matching character are ignored.
            foreach (var arcData in data.arcs)
            {
                foreach (var pair in _entries)
                {
                    if (pair.Key.UniqueId == arcData.characterId)
                    {
                        Restore(pair.Value, arcData);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Appends one saved arc per entry to data.arcs without clearing it, recording each
        /// dialog's id, condition validity and played flag, plus the arc's epilogue flag.
        /// </summary>
        internal void Fill(NarrationSaveData.StoryArcsData data)
        {
            foreach (var pair in _entries)
            {
                var arc = new NarrationSaveData.StoryArc() { characterId = pair.Key.UniqueId };

                using (PoolableList<ConditionalStoryArcDialog>.Pool(out var dialogs))
                {
                    pair.Value.Fill(dialogs);
                    foreach (var dialog in dialogs)
                    {
                        var data_ = new NarrationSaveData.StoryDialogData()
                        {
                            dialogId = dialog.UniqueId,
                            conditionValid = dialog.IsValid,
                            hasBeenPlayed = dialog.HasBeenPlayed
                        };
                        arc.dialogs.Add(data_);
                    }
                }

                arc.playedEpilogue = pair.Value.PlayedEpilogue();

                data.arcs.Add(arc);
            }
        }

        internal bool TryGet(CharacterSheet sheet, out CharacterStoryArc storyArc)
        {
            return _entries.TryGetValue(sheet, out storyArc);
        }

        /// <summary>
        /// Concatenates the dialogs of all arcs, in entry order, into one pooled list; the caller
        /// disposes the returned handle.
        /// </summary>
        internal PoolableList<ConditionalStoryArcDialog> PoolAllDialogs(out List<ConditionalStoryArcDialog> dialogs)
        {
            var returnValue = PoolableList<ConditionalStoryArcDialog>.Pool(out dialogs);
            foreach (var pair in _entries)
            {
                pair.Value.Fill(dialogs);
            }
            return returnValue;
        }

        internal bool TryGetCharacter(SavableDialogCondition condition, out CharacterSheet character)
        {
            return TryGetCharacter(condition, out character, out _);
        }

        /// <summary>
        /// Returns the first entry whose arc contains the condition, along with the matching dialog
        /// from Contains; both outputs are null when no entry does.
        /// </summary>
        internal bool TryGetCharacter(SavableDialogCondition condition, out CharacterSheet character, out ConditionalStoryArcDialog dialog)
        {
            foreach (var pair in _entries)
            {
                if (pair.Value.Contains(condition, out dialog))
                {
                    character = pair.Key;
                    return true;
                }
            }

            character = null;
            dialog = null;

            return false;
        }

        /// <summary>
        /// Orders epilogues unplayed first, then played, each group in playerUnits order: units A
        /// (played), B and C (both unplayed) give B, C, A. Units without an arc or an epilogue add
        /// nothing.
        /// </summary>
        internal PoolableList<Epilogue> PoolPlayableEpilogues(List<CharacterSheet> playerUnits, out List<Epilogue> epilogues)
        {
            // The temporary played list goes back to the pool when this block ends; the epilogues
            // handle returned here belongs to the caller.
            using (PoolableList<Epilogue>.Pool(out var playedEpilogues))
            {
                var returnValue = PoolableList<Epilogue>.Pool(out epilogues);

                foreach (var sheet in playerUnits)
                {
                    if (TryGet(sheet, out var arc))
                    {
                        if (arc.TryGetEpilogue(out var epilogue))
                        {
                            if (epilogue.HasBeenPlayed)
                            {
                                playedEpilogues.Add(epilogue);
                            }
                            else
                            {
                                epilogues.Add(epilogue);
                            }
                        }
                    }
                }

                epilogues.AddRange(playedEpilogues);

                return returnValue;
            }
        }

        /// <summary>
        /// True only when the player has an arc and that arc's Epilogue is set.
        /// </summary>
        internal bool TryGetEpilogue(CharacterSheet player, out Epilogue epilogue)
        {
            epilogue = null;

            if (TryGet(player, out var arc))
            {
                epilogue = arc.Epilogue;
            }

            return epilogue.IsNotNull();
        }

        /// <summary>
        /// Copies the arc values into a pooled list that the caller must dispose.
        /// </summary>
        internal PoolableList<CharacterStoryArc> PoolArcs(out List<CharacterStoryArc> arcs)
        {
            return _entries.Values.Pool(out arcs);
        }

        /// <summary>
        /// Records each dialog whose condition exists but is not yet valid, keyed by that condition
        /// with the dialog id as value. Because assignment goes through the indexer, a condition
        /// shared by two dialogs keeps the id of the last one visited.
        /// </summary>
        internal void FillLocked(Dictionary<SavableDialogCondition, string> achievements)
        {
            foreach (var pair in _entries)
            {
                // Released at the end of each loop iteration.
                using var poolScope = pair.Value.Pool(out var dialogs);
                foreach (var dialog in dialogs)
                {
                    if (dialog.condition.IsNotNull() && !dialog.condition.IsValid)
                    {
                        achievements[dialog.condition] = dialog.UniqueId;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the epilogue flag, then, for each saved dialog, restores the played flag of the
        /// first dialog with the same UniqueId. Only hasBeenPlayed is read back, and saved dialogs
        /// with unknown ids are skipped.
        /// </summary>
        private void Restore(CharacterStoryArc storyArc, NarrationSaveData.StoryArc arcData)
        {
            using (PoolableList<ConditionalStoryArcDialog>.Pool(out var dialogs))
            {
                storyArc.Fill(dialogs);

                storyArc.SetPlayedEpilogue(arcData.playedEpilogue);

                foreach (var dialogData in arcData.dialogs)
                {
                    foreach (var dialog in dialogs)
                    {
                        if (dialog.UniqueId == dialogData.dialogId)
                        {
                            dialog.Restore(dialogData.hasBeenPlayed);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read-only view of the serialized entries.
        /// </summary>
        internal IReadOnlyDictionary<CharacterSheet, CharacterStoryArc> EditorEntries => _entries;
    }
}
