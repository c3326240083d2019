using System;
using UnityEngine;

namespace Rentetor.Helpers.Coroutines
{
    /// <summary>A shared per-frame tick for animations that run outside coroutines; counts the frames it has run.</summary>
    public static class Tick
    {
        private static Runner _runner;
        private static Action _callbacks;

        public static int CurrentFrame { get; private set; }

        /// <summary>Adds (toggle true) or removes (toggle false) a callback called once a frame.</summary>
        public static void Register(this Action callback, bool toggle)
        {
            _callbacks -= callback;
            if (!toggle) return;
            _callbacks += callback;
            if (_runner == null)
            {
                var gameObject = new GameObject(nameof(Tick));
                UnityEngine.Object.DontDestroyOnLoad(gameObject);
                _runner = gameObject.AddComponent<Runner>();
            }
        }

        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                CurrentFrame++;
                _callbacks?.Invoke();
            }
        }
    }
}
