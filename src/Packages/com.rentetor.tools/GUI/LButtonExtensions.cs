using Rentetor.Tools.GUI;

namespace Rentetor
{
    public static class LButtonExtensions
    {
        /// <summary>Adds (toggle true) or removes a click listener when there is a button.</summary>
        public static void Listen(this LButton button, System.Action action, bool toggle)
        {
            if (button != null) button.Listen(action, toggle);
        }

        public static void SafeSetInteractable(this LButton button, bool interactable)
        {
            if (button != null) button.interactable = interactable;
        }
    }
}
