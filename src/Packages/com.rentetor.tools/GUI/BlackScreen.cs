using System;
using System.Collections;
using UnityEngine;

namespace Rentetor.Tools.GUI
{
    /// <summary>The screen cover shown while a scene or a run loads; tells its listeners when loading starts and ends.</summary>
    public class BlackScreen : MonoBehaviour
    {
        [SerializeField] private CanvasFade _fade;

        /// <summary>Raised with true when the cover comes for a load, false when it goes.</summary>
        public static event Action<bool> onLoad;

        public IEnumerator FadeRoutine(bool loading)
        {
            onLoad?.Invoke(loading);
            if (_fade != null) yield return _fade.FadeRoutine(loading);
        }
    }
}
