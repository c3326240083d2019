using System.Collections;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>The host's stand-in for an animation of the game's screens: it shows its mark, hidden again as its screen closes (an animator reset on disable).</summary>
    public class ShowTransition : TransitionView
    {
        [SerializeField] private GameObject _target;

        protected override IEnumerator GetRun()
        {
            _target.SetActive(true);
            yield return null;
        }

        private void OnDisable() => _target.SetActive(false);
    }
}
