/*
 * Animates radio wave bars, the RectTransform children of a root, by giving each bar a random
 * height on every tick, and can also move all bars smoothly to one height. Ticking starts on Awake
 * when enabled and is unregistered on destroy.
 */
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class RadioWavesAnimation : MonoBehaviour
    {
        [SerializeField] private RectTransform _root;
        [SerializeField] bool _playAnimOnAwake = true;
        [SerializeField] Vector2Int _amplitude = Vector2Int.one;

        [NonSerialized] List<RectTransform> _children;
        /// <summary>
        /// Children are collected once on first use; bars added to the root later are not animated.
        /// </summary>
        List<RectTransform> Children => _children ??= _root.GetChildren<RectTransform>();

        private Action _onTickAction;
        /// <summary>
        /// Caching the delegate lets registering and unregistering reuse one instance instead of
        /// allocating on each call.
        /// </summary>
        private Action OnTickAction => _onTickAction ??= OnTick;

        private void Awake()
        {
            Register(_playAnimOnAwake);
        }

        private void OnDestroy()
        {
            Register(false);
        }

        private void Register(bool toggle)
        {
            Tick.Register(OnTickAction, toggle);
        }

        // Pauses or resumes the wave animation tick.
        internal void ToggleTick(bool toggle)
        {
            Register(toggle);
        }

        internal IEnumerator SetHeight(float duration, float targetHeight)
        {
            // Ticking stops first so random heights don't overwrite the lerps, and stays stopped
            // afterwards until something turns it back on.
            ToggleTick(false);
            using (PoolableList<WaitForRentetorCoroutine>.Pool(out var posRoutines))
            {
                foreach (var child in Children)
                {
                    CoroutineHelper.StartAndAddRoutine(child.LerpSizeDelta(duration, new Vector2(child.sizeDelta.x, targetHeight)), posRoutines);
                }
                yield return CoroutineHelper.WaitForRoutines(posRoutines);
            }
        }

        void OnTick()
        {
            foreach (var child in Children)
            {
                child.sizeDelta = child.sizeDelta.SetY(RandomHelper.RandomRange(_amplitude));
            }
        }

    }
}
