/*
 * After a mission defeat, and only when a profile is selected, notifies the campaign run data,
 * clears the tactic map context, then waits for the player save to finish.
 */
using System.Collections;
using Rentetor.ValleLia.PlayerRun.Profiles;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class MissionDefeatSaveDataTransition : TransitionView
    {
        [SerializeField] private ProfileReference _profile;
        [SerializeField] private CampaignRunData _campaign;
        [SerializeField] private PlayerSave _save;
        [SerializeField] private TacticMapContext _tacticMapContext;

        protected override IEnumerator GetRun()
        {
            if (!_profile.HasValue)
            {
                yield break;
            }
            
            _campaign.OnMissionDefeatEnd();
            _tacticMapContext.Clear();
            yield return _save.Save();
        }
    }
}
