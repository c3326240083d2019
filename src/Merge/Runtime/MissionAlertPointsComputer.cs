/*
 * Gives the alert increase for a mission. Boss missions give a fixed amount. Any other mission
 * gives a smaller amount only when a random roll succeeds, and 0 otherwise.
 */
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.ValleLia.Missions;
using UnityEngine;

namespace Rentetor.ValleLia.Alert
{
    [CreateAssetMenu(fileName = "MissionAlertPointsComputer", menuName = "MetalSlug/PlayerRun/MissionAlertPointsComputer")]
    public class MissionAlertPointsComputer : RentetorScriptableObject
    {
        [SerializeField] private int    _bossMissionPoints      = 7;
        [SerializeField] private int    _normalMissionPoints    = 1;
        [SerializeField, Range(0, 100)] 
        private int _normalMissionProbability = 50;

        internal int GetAlertIncrease(MissionSheet mission)
        {
            // The boss check comes first, so a boss mission never rolls: with defaults it returns
            // 7. With the default probability of 50, a normal mission returns 1 when Roll100
            // succeeds and 0 when it fails.
            if (mission.IsBossMission)
            {
                return _bossMissionPoints;
            }
            else if (RandomHelper.Roll100(_normalMissionProbability))
            {
                return _normalMissionPoints;
            }

            return 0;
        }
    }
}
