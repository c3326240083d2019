using System.Collections;
using Rentetor.Helpers.Coroutines;
using UnityEngine;

namespace Rentetor.Tools.IMGUI
{
    /// <summary>
    /// An admin (tester) window drawn with IMGUI. It opens when its component is enabled (if it can be activated and is
    /// not one a tester opens himself), closes when disabled; <see cref="Toggle"/> opens or closes it (a tester's key). While open, each OnGUI pass calls
    /// <see cref="BeforeOnGUI"/> then draws the window's content through <see cref="DrawTool"/>.
    /// </summary>
    public abstract class BaseAdminInterface : MonoBehaviour
    {
        [SerializeField] private string _title;
        [SerializeField] private Rect _windowRect = new Rect(10f, 10f, 320f, 480f);
        [SerializeField] private bool _openOnEnable = true;

        private bool _active;

        /// <summary>Whether the window is open.</summary>
        public bool Active
        {
            get => _active;
            protected set
            {
                value &= CanActivate;
                if (_active == value) return;
                _active = value;
                if (value) OnWindowEnabled();
                else OnWindowDisabled();
            }
        }

        /// <summary>Whether the window may open: by default while its component is enabled.</summary>
        protected virtual bool CanActivate => enabled && gameObject.activeInHierarchy;

        /// <summary>Where the window is drawn.</summary>
        protected Rect WindowRect => _windowRect;

        public string Title => string.IsNullOrEmpty(_title) ? GetType().Name : _title;

        public virtual void Toggle() => Active = !Active;

        protected abstract void DrawTool(int windowID);

        /// <summary>Drawn outside the window, before it, on each OnGUI pass while open.</summary>
        protected virtual void BeforeOnGUI()
        {
        }

        protected virtual void OnWindowEnabled()
        {
        }

        protected virtual void OnWindowDisabled()
        {
        }

        /// <summary>Registers (toggle true) or unregisters the interface's inputs; called on enable and disable.</summary>
        protected virtual void Register(bool toggle)
        {
        }

        /// <summary>Closes the window once it can no longer be active.</summary>
        protected virtual void Update()
        {
            if (_active && !CanActivate) Active = false;
        }

        /// <summary>Runs an admin action that takes frames (loading, saving...), independently of this window.</summary>
        protected WaitForRentetorCoroutine Run(IEnumerator routine) => CoroutineHelper.StartCoroutine(routine);

        private void OnEnable()
        {
            Register(true);
            Active = _openOnEnable;
        }

        private void OnDisable()
        {
            Register(false);
            Active = false;
        }

        private void OnGUI()
        {
            if (!_active || DeactivateAdminInterfacesScope.Deactivated) return;
            BeforeOnGUI();
            _windowRect = GUILayout.Window(GetInstanceID(), _windowRect, DrawTool, Title);
        }
    }
}
