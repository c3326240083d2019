using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>A frame animation for one orientation: its frames (the art is not part of these scripts: the frames' sprites stay empty, their count plays).</summary>
    [Serializable]
    public class OrientedMsAnimation
    {
        public string orientation;
        public int frameCount;
        public List<Sprite> sprites = new List<Sprite>();

        /// <summary>How many ticks the animation lasts, a frame a tick.</summary>
        public int TickDuration => frameCount;

        public IEnumerable<Sprite> Sprites => sprites;
    }
}
