using TMPro;
using UnityEngine;

namespace Rentetor.Tools.GUI.Popups
{
    /// <summary>A tooltip popup: shows the text of the description it is given.</summary>
    public class DescriptionPopup : MonoBehaviour
    {
        [SerializeField] private TMP_Text _text;

        public void Show(Description description) => _text.SafeSetText(description?.Text);
    }
}
