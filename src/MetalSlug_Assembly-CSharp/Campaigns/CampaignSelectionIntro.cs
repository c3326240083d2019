/*
 * Intro transition for campaign selection: the camera focus follows the car from its configured
 * origin while the car travels in. The riders then play their stop animation and settle into idle.
 */
using System.Collections;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    internal class CampaignSelectionIntro : TransitionView
    {
        [SerializeField] private Transform                 _cameraFocus  = default;
        [SerializeField] private CampaignCarConfiguration  _introCarConfig;
        [SerializeField] private Vector3                   _camOffset;
        [SerializeField] private CampaignCarAnimation      _introLerp;
        [SerializeField] private CampaignSelectionCarAnimation _carAnimation;

        protected override IEnumerator GetRun()
        {
            // The camera and the move loop run alongside; only the lerp to the trick point is
            // awaited.
            CoroutineHelper.StartCoroutine( CameraFollow() );
            CoroutineHelper.StartCoroutine( _carAnimation.PlayMove() );
            yield return _introLerp.PlayToTrick();
            // Snap to the destination before the stop animation plays.
            _introLerp.ToDestination();
            yield return _carAnimation.PlayStop();
            // The idle loop is left running after the transition returns.
            CoroutineHelper.StartCoroutine( _carAnimation.PlayIdle() );
        }

        private IEnumerator CameraFollow()
        {
            _cameraFocus.position = _introCarConfig.Origin;
            // The lerp time covers the drive plus the trick segment and ends at the destination
            // shifted by _camOffset.
            yield return _cameraFocus.LerpPosition( _introCarConfig.Duration + _introCarConfig.GetTrickLerpTime(), _introCarConfig.Destination + _camOffset, null, false, true );
        }
    }
}
