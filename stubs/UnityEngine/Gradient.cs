// Stand-in for Unity's Gradient (not the engine): colour and alpha keys blended linearly by Evaluate.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        /// <summary>
        /// This stub only blends between keys, unlike Unity's Gradient, which also has a mode
        /// property whose Fixed value steps from key to key.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = Blend(colorKeys.Length, i => colorKeys[i].time, i => colorKeys[i].color, time);
            Color a = Blend(alphaKeys.Length, i => alphaKeys[i].time, i => new Color(0, 0, 0, alphaKeys[i].alpha), time);
            return new Color(c.r, c.g, c.b, a.a);
        }

        static Color Blend(int count, Func<int, float> timeAt, Func<int, Color> valueAt, float time)
        {
            if (count == 0) return Color.white;
            if (time <= timeAt(0)) return valueAt(0);
            for (int i = 1; i < count; i++)
                if (time <= timeAt(i))
                {
                    float span = timeAt(i) - timeAt(i - 1);
                    return Color.Lerp(valueAt(i - 1), valueAt(i), span > 0 ? (time - timeAt(i - 1)) / span : 1f);
                }
            return valueAt(count - 1);
        }
    }
}
