using Rentetor.ValleLia.Missions;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>The mission placed on a node, with the rewards drawn for it and its variant.</summary>
    public struct SPickedMission
    {
        public MissionSheet mission;
        public MissionReward mainReward;
        public MissionReward secondaryReward;
        public string variantTag;

        public bool IsEmpty => mission == null;
    }
}
