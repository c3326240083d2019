using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>A mission of the strategic map.</summary>
    [CreateAssetMenu(fileName = "MissionSheet", menuName = "ValleLia/Missions/MissionSheet")]
    public class MissionSheet : RentetorScriptableObject
    {
        public string UniqueId => name;
    }
}
