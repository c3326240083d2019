using System.Collections.Generic;

namespace Rentetor.ValleLia.TacticMap.MissionGeneration
{
    /// <summary>The rooms of the mission revealed so far, in the order they were revealed.</summary>
    public class RevealedRoomsContext
    {
        public List<MissionPathEntry> Rooms { get; } = new List<MissionPathEntry>();
    }
}
