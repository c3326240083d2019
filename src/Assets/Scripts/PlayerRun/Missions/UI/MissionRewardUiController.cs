/*
 * Closes the generic controller item over the mission reward types so it can be used as a
 * component; it adds no behavior.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class MissionResultRewardUiController : UIControllerItem<MissionReward, MissionRewardReference, MissionRewardUiElement, MissionRewardUiView>
    {
        // Intentionally left empty
    }
}
