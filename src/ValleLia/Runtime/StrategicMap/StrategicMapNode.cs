using Rentetor.ValleLia.Missions;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>A node of the strategic map (its name is its id): its type, where it is drawn, its state, and the mission the spawn placed on it.</summary>
    public class StrategicMapNode : MonoBehaviour
    {
        [SerializeField] private EStrategicNodeType _type = EStrategicNodeType.Normal;
        [SerializeField] private Rect _rect;

        private SPickedMission _pickedMission;
        private EStrategicNodeState _state;
        private bool _madeBoss;

        public string UniqueId => name;
        public EStrategicNodeType Type => _madeBoss ? EStrategicNodeType.Boss : _type;
        public Rect Rect => _rect;
        public bool IsNarrative { get; private set; }
        public bool IsEntry { get; private set; }

        public void SetIsNarrative(bool isNarrative) => IsNarrative = isNarrative;

        public void SetIsEntry(bool isEntry) => IsEntry = isEntry;

        /// <summary>Gives the node its mission (a node made the boss's gets its own type back).</summary>
        public void SetPickedMission(SPickedMission pickedMission)
        {
            _madeBoss = false;
            _pickedMission = pickedMission;
        }

        /// <summary>Makes the node the boss's, with its mission, until it is given another.</summary>
        public void SetBossPickedMission(SPickedMission pickedMission)
        {
            _madeBoss = true;
            _pickedMission = pickedMission;
        }

        public void GetMission(ref SPickedMission pickedMission) => pickedMission = _pickedMission;

        public MissionSheet GetMission() => _pickedMission.mission;

        public bool HasState(EStrategicNodeState state) => (_state & state) == state;

        public void SetState(EStrategicNodeState state, bool toggle) => _state = toggle ? _state | state : _state & ~state;
    }
}
