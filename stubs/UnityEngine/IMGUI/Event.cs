// Stand-in for Unity's IMGUI Event (not the engine): the host's presses are left-button clicks.
namespace UnityEngine
{
    public sealed class Event
    {
        public static Event current { get; } = new Event();

        public int button { get; }
    }
}
