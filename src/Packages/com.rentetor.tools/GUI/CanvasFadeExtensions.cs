using Rentetor.Tools.GUI;

namespace Rentetor
{
    public static class CanvasFadeExtensions
    {
        public static void SafeFadeImmediate(this CanvasFade fade, bool visible)
        {
            if (fade != null) fade.FadeImmediate(visible);
        }

        /// <summary>Fades the panel in or out over its duration (at once while it is inactive).</summary>
        public static void SafeFade(this CanvasFade fade, bool visible)
        {
            if (fade != null) fade.Fade(visible);
        }
    }
}
