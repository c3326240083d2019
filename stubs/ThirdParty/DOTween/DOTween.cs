// Stand-in for DOTween (not the real package): the running tweens, advanced each frame by a hidden component (scaled time), killed at their end.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Add creates the hidden runner on first use; Tick then advances each active tween by scaled
    /// frame time and kills it once it completes or its target is destroyed.
    /// </summary>
    public static class DOTween
    {
        private sealed class DOTweenComponent : MonoBehaviour
        {
            private void Update() => Tick(Time.deltaTime);
        }

        private static readonly List<Tween> s_Active = new List<Tween>();
        private static DOTweenComponent s_Runner;

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            if (s_Runner == null)
            {
                s_Active.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<DOTweenComponent>();
            }
            s_Active.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) => s_Active.Remove(tween);

        internal static void Kill(Tween tween, bool complete)
        {
            if (!tween.active) return;
            if (complete && tween.TargetAlive) tween.Goto(tween.m_Duration);
            tween.active = false;
            s_Active.Remove(tween);
        }

        private static void Tick(float deltaTime)
        {
            foreach (Tween tween in s_Active.ToArray())
            {
                if (!tween.active) continue;
                if (!tween.TargetAlive) { Kill(tween, false); continue; }
                tween.Goto(tween.m_Position + deltaTime);
                if (tween.m_Complete) Kill(tween, false);
            }
        }
    }
}
