using Rentetor.ValleLia.Missions;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>A node of the strategic map (its name is its id): its type, and the mission the spawn placed on it.</summary>
    public class StrategicMapNode : MonoBehaviour
    {
        [SerializeField] private EStrategicNodeType _type = EStrategicNodeType.Normal;

        private SPickedMission _pickedMission;

        public string UniqueId => name;
        public EStrategicNodeType Type => _type;
        public bool IsNarrative { get; private set; }
        public bool IsEntry { get; private set; }

        public void SetIsNarrative(bool isNarrative) => IsNarrative = isNarrative;

        public void SetIsEntry(bool isEntry) => IsEntry = isEntry;

        public void SetPickedMission(SPickedMission pickedMission) => _pickedMission = pickedMission;

        public void GetMission(ref SPickedMission pickedMission) => pickedMission = _pickedMission;
    }
}
