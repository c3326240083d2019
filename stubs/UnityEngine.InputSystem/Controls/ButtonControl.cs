// Stand-in for the Input System's ButtonControl (not the real package): a button or key the host presses.
namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        private int m_PressFrame = -1;

        /// <summary>Pressed in this frame.</summary>
        public bool wasPressedThisFrame => m_PressFrame == Time.frameCount;

        /// <summary>Stand-in, called by the host between frames: a press read in the next frame.</summary>
        public void Press() => m_PressFrame = Time.frameCount + 1;
    }
}
