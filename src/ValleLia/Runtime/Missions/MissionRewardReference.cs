/*
 * An asset holding one mission reward, shared through the generic Reference base type.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Missions.UI
{
    [CreateAssetMenu(fileName = "MissionRewardReference", menuName = "ValleLia/Missions/MissionRewardReference")]
    public class MissionRewardReference : Reference<MissionReward>
    {
    }
}
