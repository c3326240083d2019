using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Missions.UI
{
    /// <summary>The view of a mission reward: hands it to its MissionRewardUiElements.</summary>
    public class MissionRewardUiView : SelectableUI<MissionReward, MissionRewardReference, MissionRewardUiElement> { }
}
