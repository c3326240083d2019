// Stand-in for FMOD's Studio API (not the real plug-in): event instances and buses keep their playing state; nothing is heard.
using System.Collections.Generic;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE,
    }

    public class EventInstance
    {
        internal static readonly List<EventInstance> Playing = new List<EventInstance>();

        /// <summary>The events playing (started, not stopped), as the middleware's profiler lists them.</summary>
        public static IReadOnlyList<EventInstance> PlayingNow => Playing;

        public string Path { get; }

        internal EventInstance(string path) => Path = path;

        public void start() => Playing.Add(this);

        /// <summary>
        /// The mode is ignored and the event stops at once, whereas FMOD's ALLOWFADEOUT lets it
        /// fade out first.
        /// </summary>
        public void stop(STOP_MODE mode) => Playing.Remove(this);

        /// <summary>Frees the instance once it has stopped (it plays on until then); the stand-in holds nothing to free.</summary>
        public void release() { }
    }

    public class Bus
    {
        /// <summary>Stops every event playing (the mixer's routing is not kept here).</summary>
        public void stopAllEvents(STOP_MODE mode) => EventInstance.Playing.Clear();
    }
}
