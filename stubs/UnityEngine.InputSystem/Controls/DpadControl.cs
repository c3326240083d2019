// Stand-in for the Input System's DpadControl (not the real package): a gamepad's four-way pad.
namespace UnityEngine.InputSystem.Controls
{
    public class DpadControl
    {
        public ButtonControl up { get; } = new ButtonControl();
        public ButtonControl down { get; } = new ButtonControl();
        public ButtonControl left { get; } = new ButtonControl();
        public ButtonControl right { get; } = new ButtonControl();
    }
}
