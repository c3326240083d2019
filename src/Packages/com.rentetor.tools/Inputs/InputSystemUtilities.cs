using UnityEngine;

namespace Rentetor.Tools.Inputs
{
    public static class InputSystemUtilities
    {
        /// <summary>Whether the game's window has the focus (pointer input is read only then).</summary>
        public static bool IsApplicationFocused() => Application.isFocused;
    }
}
