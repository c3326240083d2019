/*
 * Holds the two localized strings of a tutorial popup and resolves them each time they are read.
 */
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.Tools.Tutorials
{
    /// <summary>What a tutorial popup says: its title and text.</summary>
    [CreateAssetMenu(fileName = "TutorialPopupAsset", menuName = "Rentetor/Tutorials/TutorialPopupAsset")]
    public class TutorialPopupAsset : RentetorScriptableObject
    {
        [SerializeField] private LocalizedStringHandler _title;
        [SerializeField] private LocalizedStringHandler _text;

        /// <summary>
        /// This is null when no handler is assigned; TutorialPopup passes the result to
        /// SafeSetText.
        /// </summary>
        public string Title => _title?.GetLocalizedString();
        public string Text => _text?.GetLocalizedString();
    }
}
