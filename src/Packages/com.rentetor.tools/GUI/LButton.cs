using System;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.Tools.GUI
{
    /// <summary>The game's button: wraps the UnityEngine.UI.Button of its GameObject; listeners are plain Actions.</summary>
    public class LButton : MonoBehaviour
    {
        [SerializeField] private Button _button;

        private Button Button => _button != null ? _button : _button = GetComponent<Button>();

        public bool interactable
        {
            get => Button != null && Button.interactable;
            set
            {
                if (Button != null) Button.interactable = value;
            }
        }

        public bool IsInteractable
        {
            get => interactable;
            set => interactable = value;
        }

        /// <summary>Adds (toggle true) or removes (toggle false) a click listener.</summary>
        public void Listen(Action action, bool toggle) => Button.Listen(action, toggle);
    }
}
