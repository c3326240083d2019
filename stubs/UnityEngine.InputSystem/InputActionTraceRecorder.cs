// Stand-in for the input trace recorder the bug reporter reads (not a package type; it lives beside the Input System): the actions triggered, one a line.
using System.Text;

namespace UnityEngine.InputSystem
{
    public static class InputActionTraceRecorder
    {
        private static readonly StringBuilder s_Logs = new StringBuilder();

        internal static void Record(InputAction action) => s_Logs.Append(Time.frameCount).Append(' ').Append(action.name).Append('\n');

        public static string GetLogs() => s_Logs.ToString();
    }
}
