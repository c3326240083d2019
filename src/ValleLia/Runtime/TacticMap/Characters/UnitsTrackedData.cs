using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>What happened to the units during the mission: the turn each fallen unit fell.</summary>
    [CreateAssetMenu(fileName = "UnitsTrackedData", menuName = "ValleLia/TacticMap/UnitsTrackedData")]
    public class UnitsTrackedData : RentetorScriptableObject
    {
        private readonly Dictionary<string, int> _turnOfDeath = new Dictionary<string, int>();

        /// <summary>The turn the unit fell, -1 if it did not.</summary>
        public int TurnOfDeath(CharacterInstance unit) => unit != null && _turnOfDeath.TryGetValue(unit.ToString(), out int turn) ? turn : -1;

        public void Clear() => _turnOfDeath.Clear();

        public void Restore(ExtraUnitsData data)
        {
            _turnOfDeath.Clear();
            data.deaths?.ForEach(d => _turnOfDeath[d.unitId] = d.turn);
        }

        public ExtraUnitsData Save()
        {
            ExtraUnitsData data = new ExtraUnitsData { deaths = new List<ExtraUnitsData.Death>(_turnOfDeath.Count) };
            foreach (KeyValuePair<string, int> pair in _turnOfDeath)
            {
                data.deaths.Add(new ExtraUnitsData.Death { unitId = pair.Key, turn = pair.Value });
            }
            return data;
        }
    }
}
