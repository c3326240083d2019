using UnityEngine;

namespace Rentetor.Tools.GUI.Popups
{
    /// <summary>A hover link: the id of the object whose description a popup shows while the pointer is over this one.</summary>
    public class LinkTrigger : MonoBehaviour
    {
        public string Link { get; private set; }

        public void SetLink(string link) => Link = link;
    }
}
