using System;
using UnityEngine;

namespace Rentetor.Tools.GUI
{
    /// <summary>The screen cover shown while a scene loads (no scene load in this layer, so nothing raises <see cref="onLoad"/> here).</summary>
    public class BlackScreen : MonoBehaviour
    {
        /// <summary>Raised with true when the cover comes for a load, false when it goes.</summary>
        public static event Action<bool> onLoad;
    }
}
