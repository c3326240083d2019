using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>The car's path on the campaign selection screen: from its origin to the trick point, then to its destination in <see cref="Duration"/> seconds.</summary>
    [CreateAssetMenu(fileName = "CampaignCarConfiguration", menuName = "ValleLia/Campaigns/CampaignCarConfiguration")]
    public class CampaignCarConfiguration : RentetorScriptableObject
    {
        [SerializeField] private Vector3 _origin;
        [SerializeField] private Vector3 _trick;
        [SerializeField] private Vector3 _destination;
        [SerializeField] private float _radius = 0.5f;
        [SerializeField] private float _duration = 1f;

        public Vector3 Origin => _origin;
        public Vector3 Trick => _trick;
        public Vector3 Destination => _destination;
        public float Radius => _radius;
        public float Duration => _duration;

        /// <summary>The time from the origin to the trick point, at the speed of the drive to the destination.</summary>
        public float GetTrickLerpTime()
        {
            float main = Vector3.Distance(_trick, _destination);
            return main > 0f ? _duration * Vector3.Distance(_origin, _trick) / main : 0f;
        }
    }
}
