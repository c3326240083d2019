// Stand-in for the Input System's Gamepad (not the real package): the pad's buttons the project reads.
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Gamepad : InputDevice
    {
        public DpadControl dpad { get; } = new DpadControl();
        public ButtonControl buttonWest { get; } = new ButtonControl();
    }
}
