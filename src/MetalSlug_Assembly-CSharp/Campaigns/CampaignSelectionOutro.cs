/*
 * Outro transition: the car snaps to its origin and the riders play their start animation to
 * completion. The car then jumps to the trick point and lerps to its destination while the move
 * loop runs unawaited.
 */
using System.Collections;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    internal class CampaignSelectionOutro : TransitionView
    {
        [SerializeField] private CampaignCarAnimation      _outroLerp;
        [SerializeField] private CampaignSelectionCarAnimation _carAnimation;

        protected override IEnumerator GetRun()
        {
            _outroLerp.ToOrigin();
            yield return _carAnimation.PlayStart();
            _outroLerp.ToTrick();
            CoroutineHelper.StartCoroutine( _carAnimation.PlayMove() );
            yield return _outroLerp.PlayToDestination();
        }
    }
}
