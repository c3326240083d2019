using UnityEngine;

namespace Rentetor.Tools.Audio
{
    /// <summary>Plays the game's sound events through the audio middleware (FMOD), each event by its name.</summary>
    [CreateAssetMenu(fileName = "AudioPlayer", menuName = "Rentetor/Audio/AudioPlayer")]
    public class AudioPlayer : RentetorScriptableObject
    {
        public void Play(AudioEvent audioEvent) => FMODUnity.RuntimeManager.PlayOneShot("event:/" + audioEvent.name);
    }
}
