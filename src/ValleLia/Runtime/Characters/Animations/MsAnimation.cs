using System;
using System.Collections.Generic;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>A frame animation, drawn for each orientation it has.</summary>
    [Serializable]
    public class MsAnimation
    {
        public string id;
        public string AnimName => id;

        public List<OrientedMsAnimation> orientations = new List<OrientedMsAnimation>();

        /// <summary>The animation for <paramref name="orientation"/>; with <paramref name="fallback"/>, the first one when it has none for it.</summary>
        public OrientedMsAnimation GetOrientedAnim(string orientation, bool fallback = false)
        {
            OrientedMsAnimation found = orientations.Find(o => o.orientation == orientation);
            return found ?? (fallback && orientations.Count > 0 ? orientations[0] : null);
        }
    }
}
