/*
 * Transition that sets the selected mission's biome by finding which campaign contains the
 * mission. The campaigns are checked in a fixed order, and the first one that contains the mission
 * decides the biome. When no campaign matches, an error is logged and desert town is used, so a
 * biome is always set once a mission exists.
 */
#region Usings

using System.Collections;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools.FSM;
using UnityEngine;

#endregion

namespace Rentetor.ValleLia.PlayerRun
{
	public class SetMissionBiomeTransition : TransitionView
	{
		[SerializeField] private MissionSheetReference _selectedMission;
		[SerializeField] private CampaignSheet _desertTown;
		[SerializeField] private CampaignSheet _desertRuins;
		[SerializeField] private CampaignSheet _jungle;
		[SerializeField] private CampaignSheet _city;

		protected override IEnumerator GetRun()
		{
			// A missing reference or an empty reference stops the run with an error, and the biome
			// is left as it was.
			if (_selectedMission.IsNull() || _selectedMission.Object.IsNull())
			{
				Debug.LogError($"{name} found no mission!", this);
				yield break;
			}

			MissionSheet mission = _selectedMission.Object;
			EBiome biome;
			// Order matters when one mission belongs to several campaigns: desert town wins over
			// desert ruins, then jungle, then city.
			if (_desertTown.ContainsMission(mission))
			{
				biome = EBiome.DesertTown;
			}
			else if (_desertRuins.ContainsMission(mission))
			{
				biome = EBiome.DesertRuins;
			}
			else if (_jungle.ContainsMission(mission))
			{
				biome = EBiome.Jungle;
			}
			else if (_city.ContainsMission(mission))
			{
				biome = EBiome.City;
			}
			else
			{
				Debug.LogError($"{name} didn't find any campaign containing {mission}", this);
				// The fallback still assigns a biome, so later steps get a value even when the
				// campaign data is wrong.
				biome = EBiome.DesertTown;
			}

			_selectedMission.Biome = biome;
		}
	}
}
