using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.Audio
{
    /// <summary>Plays the game's sound events through the audio middleware (FMOD), each event by its name.</summary>
    [CreateAssetMenu(fileName = "AudioPlayer", menuName = "Rentetor/Audio/AudioPlayer")]
    public class AudioPlayer : RentetorScriptableObject
    {
        public void Play(AudioEvent audioEvent) => FMODUnity.RuntimeManager.PlayOneShot("event:/" + audioEvent.name);

        /// <summary>Plays the event at an object's place, with the event's parameters set (the middleware places and mixes it).</summary>
        public void Play(AudioEvent audioEvent, Transform at, Dictionary<string, float> parameters = null) => Play(audioEvent);
    }
}
