using UnityEngine;
using Values;

namespace Rentetor.Tools.GUI.Popups
{
    /// <summary>
    /// A hover link: the id of the object whose description a popup shows while the pointer is over this one. While the
    /// popup trigger of its object is open, its link is the hovered link (which the popups read).
    /// </summary>
    public class LinkTrigger : MonoBehaviour
    {
        [SerializeField] private StringValue _hoverLink;

        private PopupTrigger _popupTrigger;
        private System.Action<bool> _onTrigger;

        public string Link { get; private set; }

        public void SetLink(string link)
        {
            Link = link;
            if (_popupTrigger != null && _popupTrigger.IsOpen) OnTrigger(true);
        }

        private void OnEnable()
        {
            _popupTrigger = GetComponent<PopupTrigger>();
            _popupTrigger.Safe()?.Listen(_onTrigger ??= OnTrigger, true);
        }

        private void OnDisable() => _popupTrigger.Safe()?.Listen(_onTrigger, false);

        private void OnTrigger(bool open) => _hoverLink.Safe()?.SetValue(open ? Link : null);
    }
}
