// Stand-in for Unity's IMGUI Event (not the engine): each OnGUI pass sees one left-button event.
namespace UnityEngine
{
    public sealed class Event
    {
        public static Event current { get; internal set; } = new Event();

        public int button { get; set; }
    }
}
