using TMPro;
using UnityEngine;

namespace Rentetor.Tools.ValueTarget
{
    /// <summary>Shows a string (a style name, a label...) in a text.</summary>
    public class StringTarget : ValueTarget<string>
    {
        [SerializeField] private TMP_Text _text;

        protected override void UpdateTarget(string value) => _text.SafeSetText(value);
    }
}
