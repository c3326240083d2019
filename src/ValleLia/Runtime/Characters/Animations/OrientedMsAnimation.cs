using System;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>A frame animation for one orientation: its frames (the art is not part of these scripts, only their count).</summary>
    [Serializable]
    public class OrientedMsAnimation
    {
        public string orientation;
        public int frameCount;
    }
}
