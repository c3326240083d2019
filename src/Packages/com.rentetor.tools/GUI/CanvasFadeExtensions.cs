using Rentetor.Tools.GUI;

namespace Rentetor
{
    public static class CanvasFadeExtensions
    {
        public static void SafeFadeImmediate(this CanvasFade fade, bool visible)
        {
            if (fade != null) fade.FadeImmediate(visible);
        }
    }
}
