/*
 * Snaps a car transform to one of three configured points, or returns routines that drive it to
 * the trick point or the destination.
 */
using System.Collections;
using Rentetor.Helpers.Coroutines;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>Moves the car along its configuration's path: placed at a point, or driven to the next one.</summary>
    public class CampaignCarAnimation : MonoBehaviour
    {
        [SerializeField] private CampaignCarConfiguration _configuration;
        [SerializeField] private Transform _car;

        public void ToOrigin() => _car.position = _configuration.Origin;

        public void ToTrick() => _car.position = _configuration.Trick;

        public void ToDestination() => _car.position = _configuration.Destination;

        public IEnumerator PlayToTrick()
        {
            // PlayToTrick has no yield, so this snap happens when the method is called, not when
            // the caller later runs the returned routine.
            ToOrigin();
            // Distances 2 (origin to trick) and 4 (trick to destination) with Duration 1 give a
            // lerp of 0.5 seconds.
            return _car.LerpPosition(_configuration.GetTrickLerpTime(), _configuration.Trick);
        }

        public IEnumerator PlayToDestination() => _car.LerpPosition(_configuration.Duration, _configuration.Destination);
    }
}
