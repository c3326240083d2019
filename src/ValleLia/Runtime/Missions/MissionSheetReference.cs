using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    [CreateAssetMenu(fileName = "MissionSheetReference", menuName = "ValleLia/Missions/MissionSheetReference")]
    public class MissionSheetReference : Reference<MissionSheet>
    {
    }
}
