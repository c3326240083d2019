// Stand-in for the Input System's InputDevice (not the real package): a device in InputSystem.devices.
namespace UnityEngine.InputSystem
{
    public abstract class InputDevice
    {
    }
}
