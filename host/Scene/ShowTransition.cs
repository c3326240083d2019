using System.Collections;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>The host's stand-in for an animation of the game's screens: it shows its mark.</summary>
    public class ShowTransition : TransitionView
    {
        [SerializeField] private GameObject _target;

        protected override IEnumerator GetRun()
        {
            _target.SetActive(true);
            yield return null;
        }
    }
}
