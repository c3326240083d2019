using System.Collections.Generic;

namespace Rentetor.Tools.Audio
{
    /// <summary>Chooses the sound event to play now (a region's music, a mission's ambiance...), and lists all it may choose.</summary>
    public abstract class AudioEventProvider : RentetorScriptableObject
    {
        public abstract bool TryGetEvent(out AudioEvent audioEvent);

        public abstract void FillAllEvents(List<AudioEvent> audioEvents);
    }
}
