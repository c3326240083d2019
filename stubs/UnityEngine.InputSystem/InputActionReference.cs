// Stand-in for the Input System's InputActionReference (not the real package): an asset pointing at one action.
namespace UnityEngine.InputSystem
{
    public class InputActionReference : ScriptableObject
    {
        [SerializeField] private InputAction m_Action;

        public InputAction action => m_Action;

        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.m_Action = action;
            reference.name = action?.name;
            return reference;
        }

        public static implicit operator InputAction(InputActionReference reference) => reference?.action;
    }
}
