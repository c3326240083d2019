using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.Missions.UI
{
    /// <summary>A part of a mission reward's view.</summary>
    public abstract class MissionRewardUiElement : SelectableUiElement<MissionReward> { }
}
