using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// The units of a side during a mission (the player's party...): those it goes in with, and the units spawned,
    /// among which the assists (units lent for the mission).
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterParty", menuName = "ValleLia/TacticMap/CharacterParty")]
    public class CharacterParty : RentetorScriptableObject
    {
        private readonly List<CharacterInstance> _instances = new List<CharacterInstance>();
        private readonly List<CharacterInstance> _assists = new List<CharacterInstance>();
        private readonly List<CharacterMissionConfig> _party = new List<CharacterMissionConfig>();

        public List<CharacterInstance> AllInstances => _instances;

        /// <summary>The side's units still standing.</summary>
        public List<CharacterInstance> Instances => _instances.FindAll(u => u.Alive);

        /// <summary>The units the side goes into the mission with.</summary>
        public int Count => _party.Count;

        public CharacterMissionConfig this[int index] => _party[index];

        public void SetParty(List<CharacterMissionConfig> party)
        {
            _party.Clear();
            _party.AddRange(party);
        }

        public void AddAssist(CharacterInstance unit)
        {
            _instances.Add(unit);
            _assists.Add(unit);
        }

        public bool IsAssist(CharacterInstance unit) => _assists.Contains(unit);

        public bool IsInParty(CharacterInstance unit) => unit != null && _instances.Contains(unit);

        /// <summary>The side's unit of <paramref name="sheet"/>, standing or fallen.</summary>
        public bool TryGetUnit(CharacterSheet sheet, out CharacterInstance unit) => _instances.TryGetUnitBySheet(sheet, out unit);

        public bool TryGetUnitAlive(CharacterSheet sheet, out CharacterInstance unit) => Instances.TryGetUnitBySheet(sheet, out unit);

        public bool TryGetInstance(string id, out CharacterInstance unit) => _instances.TryFind(u => u.UniqueId == id, out unit);

        /// <summary>The units the side went in with (not its assists).</summary>
        public PoolableList<CharacterInstance> PoolActualPlayerUnits(out List<CharacterInstance> units) =>
            PoolableList<CharacterInstance>.Pool(_instances.FindAll(u => !IsAssist(u)), out units);

        public PoolableList<CharacterInstance> PoolActualPlayerUnitsAlive(out List<CharacterInstance> units) =>
            PoolableList<CharacterInstance>.Pool(_instances.FindAll(u => u.Alive && !IsAssist(u)), out units);

        public PoolableList<CharacterInstance> PoolUnitsAliveWithSheets(List<CharacterSheet> sheets, out List<CharacterInstance> units) =>
            PoolableList<CharacterInstance>.Pool(_instances.FindAll(u => u.Alive && sheets.Contains(u.Sheet)), out units);

        public PoolableList<CharacterInstance> PoolUnitsAliveWithSheet(CharacterSheet sheet, out List<CharacterInstance> units) =>
            PoolableList<CharacterInstance>.Pool(_instances.FindAll(u => u.Alive && u.Sheet == sheet), out units);

        public void RemoveAssistsFromInstances()
        {
            _instances.RemoveAll(IsAssist);
            _assists.Clear();
        }

        public void ClearInstances()
        {
            _instances.Clear();
            _assists.Clear();
        }
    }
}
