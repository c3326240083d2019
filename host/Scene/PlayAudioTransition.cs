using System.Collections;
using Rentetor.Tools.Audio;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>The scenes' audio triggers (the map, a mission's start, a story arc): the music and ambiance their providers choose play.</summary>
    public class PlayAudioTransition : TransitionView
    {
        [SerializeField] private AudioPlayer _player;
        [SerializeField] private AudioEventProvider _music;
        [SerializeField] private AudioEventProvider _ambiance;

        protected override IEnumerator GetRun()
        {
            if (_music != null && _music.TryGetEvent(out AudioEvent music) && music != null) _player.PlayMusic(music, false);
            if (_ambiance != null && _ambiance.TryGetEvent(out AudioEvent ambiance) && ambiance != null) _player.PlayAmbiance(ambiance);
            yield break;
        }
    }
}
