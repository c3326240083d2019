using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.SpecialActions;
using Rentetor.ValleLia.TacticMap.MissionGeneration;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The tactic map of the mission under way: its rooms, and the entities (vehicles, props, prisoners, mines, boss) placed under it.</summary>
    public class TacticMapGraph : MonoBehaviour
    {
        [Serializable]
        public struct RoomSeedsData
        {
            public int seed;
        }

        [SerializeField] private MissionSheet _mission;
        [SerializeField] private RoomSeedsData _roomSeeds;
        [SerializeField] private int _campaignCompletionCount;
        [SerializeField] private int _regionsWonInRunCount;
        [SerializeField] private int _roomsWithoutPowSpawn;
        [SerializeField] private List<DelayedVehicleInvocation> _delayedVehicles = new List<DelayedVehicleInvocation>();
        private readonly RevealedRoomsContext _rooms = new RevealedRoomsContext();

        public RoomSeedsData RoomSeeds => _roomSeeds;
        public int CampaignCompletionCount => _campaignCompletionCount;
        public int RegionsWonInRunCount => _regionsWonInRunCount;
        public int RoomsWithoutPowSpawn
        {
            get => _roomsWithoutPowSpawn;
            set => _roomsWithoutPowSpawn = value;
        }

        public MissionSheet Mission() => _mission;

        public int CountPrisoners(PrisonerSheet sheet)
        {
            int count = 0;
            foreach (PrisonerInstance prisoner in GetComponentsInChildren<PrisonerInstance>())
            {
                if (prisoner.Sheet == sheet) count++;
            }
            return count;
        }

        public void Fill(List<VehicleInstance> vehicles, List<DelayedVehicleInvocation> delayedVehicles, List<PrisonerInstance> prisoners,
            List<MinerInstance> miners, List<Prop> props, out BossInstance boss, out RevealedRoomsContext rooms)
        {
            vehicles.AddRange(GetComponentsInChildren<VehicleInstance>());
            delayedVehicles.AddRange(_delayedVehicles);
            prisoners.AddRange(GetComponentsInChildren<PrisonerInstance>());
            miners.AddRange(GetComponentsInChildren<MinerInstance>());
            props.AddRange(GetComponentsInChildren<Prop>());
            boss = GetComponentInChildren<BossInstance>();
            rooms = _rooms;
        }
    }
}
