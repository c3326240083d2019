/*
 * Debug admin window for the campaign selection screen, plus editor gizmos for the car paths.
 * DrawTool runs on each GUI pass and draws four buttons. "Unblock all" refills the available
 * campaign list from the campaigns table and selects its last entry. "Init Car" adds every team
 * character to the party save once. The other two buttons play the intro and outro transitions
 * through the base class's Run.
 */
using System.Collections.Generic;

using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TeamSelection;

using UnityEngine;
using static UnityEngine.GUILayout;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    internal class CampaignSelectionAdminInterface : Rentetor.Tools.IMGUI.BaseAdminInterface
    {
        [SerializeField] private CampaignsTable _table = default;
        [SerializeField] private CampaignSheetList _availableCampaigns = default;
        [SerializeField] private CampaignSheetReference _selectedCampaigns = default;
        [Space]
        [SerializeField] private Rentetor.Tools.FSM.TransitionView _intro = default;
        [SerializeField] private Rentetor.Tools.FSM.TransitionView _outro = default;
        /// <summary>
        /// Not serialized, so it only lives as long as this component instance and blocks a second
        /// "Init Car" for that instance.
        /// </summary>
        private bool _isInit = false;

        [Space]
        [SerializeField] private List<CampaignCarConfiguration> _carConfigurations = default;
        [SerializeField] private TeamConfig _teamConfig = default;
        [SerializeField] private PartySaveData _partyData = default;

        /// <summary>
        /// Each car configuration draws three spheres of its own radius: red at the origin, blue at
        /// the trick point and green at the destination.
        /// </summary>
        private void OnDrawGizmos()
        {
            foreach (var car in _carConfigurations)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(car.Origin, car.Radius);
                Gizmos.color = Color.blue;
                Gizmos.DrawSphere(car.Trick, car.Radius);
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(car.Destination, car.Radius);
            }
        }

        protected override void DrawTool(int windowID)
        {
            if (Button("Unblock all"))
            {
                // The list from GetValue is cleared and refilled from the table rather than
                // replaced, then pushed back through Set so the value's listeners see the change.
                var targetCampaigns = _availableCampaigns.GetValue;
                targetCampaigns.Clear();
                _table.FillCampaign(targetCampaigns);
                _availableCampaigns.Set(targetCampaigns);
                // The last entry of the refilled list becomes the selected campaign.
                _selectedCampaigns.SetObject(targetCampaigns.Last());
            }

            // Because of the short-circuit, the button is not even drawn once _isInit is true, so
            // each character is added at most once per instance.
            if (!_isInit && Button("Init Car"))
            {
                foreach (var character in _teamConfig.GetValue)
                {
                    // Every character gets a fresh StartingKit instance.
                    _partyData.AddCharacter(character.Sheet, new StartingKit());
                }
                _isInit = true;
            }

            if (Button("Play Intro"))
            {
                Run(_intro.Run());
            }

            if (Button("Play Outro"))
            {
                Run(_outro.Run());
            }
        }
    }
}
