using System;
using UnityEngine;

namespace Rentetor.Tools.IMGUI
{
    /// <summary>Tints the IMGUI controls drawn inside it, then puts the previous color back.</summary>
    public sealed class GUIColorScope : IDisposable
    {
        private readonly Color _previous;

        public GUIColorScope(Color color)
        {
            _previous = UnityEngine.GUI.color;
            UnityEngine.GUI.color = color;
        }

        public void Dispose() => UnityEngine.GUI.color = _previous;
    }
}
