// Stand-in for the Input System's InputActionPhase (not the real package).
namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }
}
