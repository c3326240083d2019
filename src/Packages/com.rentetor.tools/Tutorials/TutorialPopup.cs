using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.Tools.Tutorials
{
    /// <summary>A tutorial popup on screen: its title and text, until its close button is pressed.</summary>
    public class TutorialPopup : MonoBehaviour
    {
        [SerializeField] private TMP_Text _title;
        [SerializeField] private TMP_Text _text;
        [SerializeField] private Button _close;

        private void Awake() => _close.onClick.AddListener(Close);

        public void Show(TutorialPopupAsset popup)
        {
            _title.SafeSetText(popup.Title);
            _text.SafeSetText(popup.Text);
            gameObject.SetActive(true);
        }

        private void Close() => Destroy(gameObject);
    }
}
