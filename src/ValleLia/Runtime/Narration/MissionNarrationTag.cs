using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    /// <summary>A tag mission lines are filed under (a biome, a mission kind...).</summary>
    [CreateAssetMenu(fileName = "MissionNarrationTag", menuName = "ValleLia/Narration/MissionNarrationTag")]
    public class MissionNarrationTag : RentetorScriptableObject
    {
    }
}
