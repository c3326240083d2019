/*
 * Keeps one provoker for each provoked unit and round-trips this state through ProvocationData,
 * using each unit's ToString text as its id. Restore needs the parties of the map that was loaded
 * to turn the ids back into instances. Save turns them into ids again, reading the state without
 * changing it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    /// <summary>Tracks the units provoked into attacking a provoker, by unit.</summary>
    [CreateAssetMenu(fileName = "ProvocationPostProcessor", menuName = "ValleLia/TacticMap/ProvocationPostProcessor")]
    public class ProvocationPostProcessor : RentetorScriptableObject
    {
        private readonly Dictionary<CharacterInstance, CharacterInstance> _provokedBy = new Dictionary<CharacterInstance, CharacterInstance>();

        /// <summary>The saved provocations, between the parties' units.</summary>
        public void Restore(ProvocationData data, List<CharacterParty> parties)
        {
            // Cleared first, so a restore replaces the current state instead of merging into it.
            _provokedBy.Clear();
            if (data.provoked == null) return;
            foreach (ProvocationData.Entry entry in data.provoked)
            {
                CharacterInstance unit = Find(entry.unitId), provoker = Find(entry.provokerId);
                // An entry is dropped when its unit or its provoker is found in no given party.
                // When a unit id repeats, the last entry wins.
                if (unit != null && provoker != null) _provokedBy[unit] = provoker;
            }

            CharacterInstance Find(string id)
            {
                foreach (CharacterParty party in parties)
                {
                    // The first match wins, searching the parties in the order given.
                    CharacterInstance found = party.AllInstances.Find(u => u.ToString() == id);
                    if (found != null) return found;
                }
                return null;
            }
        }

        public ProvocationData Save()
        {
            ProvocationData data = new ProvocationData { provoked = new List<ProvocationData.Entry>(_provokedBy.Count) };
            foreach (KeyValuePair<CharacterInstance, CharacterInstance> pair in _provokedBy)
            {
                data.provoked.Add(new ProvocationData.Entry { unitId = pair.Key.ToString(), provokerId = pair.Value.ToString() });
            }
            return data;
        }
    }
}
