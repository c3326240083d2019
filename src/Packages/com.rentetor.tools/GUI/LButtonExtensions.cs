using Rentetor.Tools.GUI;

namespace Rentetor
{
    public static class LButtonExtensions
    {
        public static void SafeSetInteractable(this LButton button, bool interactable)
        {
            if (button != null) button.interactable = interactable;
        }
    }
}
