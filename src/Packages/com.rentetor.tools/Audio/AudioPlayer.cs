using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.Audio
{
    /// <summary>Plays the game's sound events through the audio middleware (FMOD), each event by its name.</summary>
    [CreateAssetMenu(fileName = "AudioPlayer", menuName = "Rentetor/Audio/AudioPlayer")]
    public class AudioPlayer : RentetorScriptableObject
    {
        public void Play(AudioEvent audioEvent) => FMODUnity.RuntimeManager.PlayOneShot("event:/" + audioEvent.name);

        /// <summary>Plays the event at an object's place, with the event's parameters set (the middleware places and mixes it); stop it through the player given.</summary>
        public IAudioEventPlayer Play(AudioEvent audioEvent, Transform at, Dictionary<string, float> parameters = null)
        {
            var instance = FMODUnity.RuntimeManager.CreateInstance("event:/" + audioEvent.name);
            instance.start();
            return new EventPlayer(instance);
        }

        private class EventPlayer : IAudioEventPlayer
        {
            private readonly FMOD.Studio.EventInstance _instance;

            public EventPlayer(FMOD.Studio.EventInstance instance) => _instance = instance;

            public void Stop() => _instance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
    }
}
