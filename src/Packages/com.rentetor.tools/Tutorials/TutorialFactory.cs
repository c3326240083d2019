using System.Collections;
using UnityEngine;
using Values;

namespace Rentetor.Tools.Tutorials
{
    /// <summary>Opens tutorial popups over the screen (under the popups' root), where they stay until the player closes them.</summary>
    [CreateAssetMenu(fileName = "TutorialFactory", menuName = "Rentetor/Tutorials/TutorialFactory")]
    public class TutorialFactory : RentetorScriptableObject
    {
        [SerializeField] private TutorialPopup _prefab;
        [SerializeField] private TransformValue _root;

        public IEnumerator PopupRoutine(TutorialPopupAsset popup)
        {
            if (popup == null || _prefab == null) yield break;
            TutorialPopup view = Instantiate(_prefab, _root != null ? _root.GetValue : null);
            view.Show(popup);
            yield return null;
        }
    }
}
