using UnityEngine;
using Values;

namespace Rentetor.Tools.Audio
{
    /// <summary>A list of sound events, found by id (their name).</summary>
    [CreateAssetMenu(fileName = "AudioEventList", menuName = "Rentetor/Audio/AudioEventList")]
    public class AudioEventList : ListValue<AudioEvent>
    {
        public bool TryGetById(string id, out AudioEvent audioEvent)
        {
            audioEvent = GetValue.Find(e => e != null && e.name == id);
            return audioEvent != null;
        }
    }
}
