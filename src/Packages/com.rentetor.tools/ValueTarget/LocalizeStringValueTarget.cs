using Rentetor.Tools.Localization;
using TMPro;
using UnityEngine;

namespace Rentetor.Tools.ValueTarget
{
    /// <summary>Shows a localized text in the language in use (nothing when it is given none).</summary>
    public class LocalizeStringValueTarget : ValueTarget<LocalizedStringHandler>
    {
        [SerializeField] private TMP_Text _text;

        protected override void UpdateTarget(LocalizedStringHandler value) => _text.SafeSetText(value?.GetLocalizedString(false));
    }
}
