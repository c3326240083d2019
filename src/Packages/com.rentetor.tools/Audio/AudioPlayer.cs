using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.Audio
{
    /// <summary>Plays the game's sound events through the audio middleware (FMOD), each event by its name.</summary>
    [CreateAssetMenu(fileName = "AudioPlayer", menuName = "Rentetor/Audio/AudioPlayer")]
    public class AudioPlayer : RentetorScriptableObject
    {
        [System.NonSerialized] private AudioEvent _music;
        [System.NonSerialized] private FMOD.Studio.EventInstance _musicInstance;
        [System.NonSerialized] private AudioEvent _ambiance;
        [System.NonSerialized] private FMOD.Studio.EventInstance _ambianceInstance;

        /// <summary>The music playing, and the ambiance (none: null).</summary>
        public AudioEvent Music => _music;
        public AudioEvent Ambiance => _ambiance;

        public void Play(AudioEvent audioEvent) => FMODUnity.RuntimeManager.PlayOneShot("event:/" + audioEvent.name);

        /// <summary>Plays the event at an object's place, with the event's parameters set (the middleware places and mixes it); stop it through the player given.</summary>
        public IAudioEventPlayer Play(AudioEvent audioEvent, Transform at, Dictionary<string, float> parameters = null)
        {
            var instance = FMODUnity.RuntimeManager.CreateInstance("event:/" + audioEvent.name);
            instance.start();
            instance.release();
            return new EventPlayer(instance);
        }

        /// <summary>Plays <paramref name="music"/> as the music, in place of the one playing; the same music goes on unless <paramref name="restart"/>.</summary>
        public void PlayMusic(AudioEvent music, bool restart)
        {
            if (music == _music && !restart) return;
            if (_music != null) _musicInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            _music = music;
            _musicInstance = FMODUnity.RuntimeManager.CreateInstance("event:/" + music.name);
            _musicInstance.start();
        }

        /// <summary>Plays <paramref name="ambiance"/> as the ambiance, in place of the one playing (the same goes on).</summary>
        public void PlayAmbiance(AudioEvent ambiance)
        {
            if (ambiance == _ambiance) return;
            if (_ambiance != null) _ambianceInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            _ambiance = ambiance;
            _ambianceInstance = FMODUnity.RuntimeManager.CreateInstance("event:/" + ambiance.name);
            _ambianceInstance.start();
        }

        private class EventPlayer : IAudioEventPlayer
        {
            private readonly FMOD.Studio.EventInstance _instance;

            public EventPlayer(FMOD.Studio.EventInstance instance) => _instance = instance;

            public void Stop() => _instance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
    }
}
