/*
 * UI element tied to one mission reward that can fly an object toward a target transform when that
 * reward is shown. IsValid filters elements by reward type. TryGetRun hands out the movement
 * routine only for the reward this element currently shows. The routine eases the object toward
 * the target each frame with SmoothDamp until it is within the precision distance.
 */
using System.Collections;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.Tools;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class MissionResultObjectiveRewardTransition : MissionRewardUiElement
    {
        [SerializeField] private FloatValueRef _smoothTime = null;
        [SerializeField] private FloatValueRef _maxSpeed = null;
        [SerializeField] private MissionRewardType _rewardType = null;
        [SerializeField] private Transform _toMove = null;
        [SerializeField] private TransformReference _target = null;
        [SerializeField] private float _precision = 0f;
        [SerializeField] private bool _resetAfterPlay = false;

        internal bool IsValid()
        {
            MissionReward current = Current;
            return current != null && current.RewardType == _rewardType;
        }
        internal bool TryGetRun(MissionReward reward, out IEnumerator transition)
        {
            // The iterator is created every time, but its body only runs if the caller enumerates
            // it, so handing it out on a false return starts nothing.
            transition = GetRun();
            return Current == reward;
        }

        protected override void SetUp(MissionReward instance) { }

        private IEnumerator GetRun()
        {
            Transform target = _target.SafeGetObject();

            // A missing object or target ends the routine at once with no movement.
            if (_toMove.IsNull() || target.IsNull())
            {
                yield break;
            }

            float smoothTime = _smoothTime.SafeGetOrDefault();
            float maxSpeed = _maxSpeed.SafeGetOrDefault();
            Transform toMove = _toMove.transform;
            toMove.SafeSetGameobjectActive(true);
            Vector3 startPosition = toMove.position;

            Vector3 velocity = Vector3.zero;
            Vector3 current, targetPosition;
            do
            {
                // Yielding first means the first move happens on the next frame, and the target
                // position is read again each frame so a moving target is followed.
                yield return null;
                current = toMove.position;
                targetPosition = target.position;

                // Velocity carries over between frames through the ref argument; with a precision
                // of 0.05, the loop ends once the object is within 0.05 units of the target.
                toMove.position = current = Vector3.SmoothDamp(current, targetPosition, ref velocity, smoothTime, maxSpeed);
            } while (Vector3.Distance(current, targetPosition) > _precision);

            if (_resetAfterPlay)
            {
                toMove.position = startPosition;
            }

            // The moved object is hidden at the end whether or not its position was reset.
            toMove.SafeSetGameobjectActive(false);
        }
    }
}
