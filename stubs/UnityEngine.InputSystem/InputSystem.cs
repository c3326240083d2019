// Stand-in for the Input System's InputSystem (not the real package): the devices the host has added.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        private static readonly List<InputDevice> s_Devices = new List<InputDevice>();

        public static IReadOnlyList<InputDevice> devices => s_Devices;

        /// <summary>Stand-in, called by the host: a device is plugged in.</summary>
        public static TDevice AddDevice<TDevice>() where TDevice : InputDevice, new()
        {
            var device = new TDevice();
            s_Devices.Add(device);
            return device;
        }
    }
}
