using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.Tools.ValueTarget
{
    /// <summary>Tints its graphics (those of its GameObject when none is set) with the color it is given.</summary>
    public class ColorTarget : ValueTarget<Color>
    {
        [SerializeField] private List<Graphic> _graphics = new List<Graphic>();

        protected override void UpdateTarget(Color value)
        {
            if (_graphics.Count == 0) GetComponents(_graphics);
            foreach (Graphic graphic in _graphics)
            {
                if (graphic != null) graphic.color = value;
            }
        }
    }
}
