using Rentetor.Tools.Audio;

namespace Rentetor
{
    public static class AudioPlayerExtensions
    {
        /// <summary>Plays the event when there are a player and an event.</summary>
        public static void SafePlay(this AudioPlayer player, AudioEvent audioEvent)
        {
            if (player != null && audioEvent != null) player.Play(audioEvent);
        }

        /// <summary>Plays the event at an object's place.</summary>
        public static void SafePlay(this AudioPlayer player, AudioEvent audioEvent, UnityEngine.Transform at)
        {
            if (player != null && audioEvent != null) player.Play(audioEvent, at);
        }
    }
}
