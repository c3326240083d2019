using UnityEngine;

namespace Rentetor.Tools.Audio
{
    /// <summary>A sound or music event of the audio middleware (FMOD).</summary>
    [CreateAssetMenu(fileName = "AudioEvent", menuName = "Rentetor/Audio/AudioEvent")]
    public class AudioEvent : RentetorScriptableObject
    {
    }
}
