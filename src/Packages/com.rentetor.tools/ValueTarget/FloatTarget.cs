using TMPro;
using UnityEngine;

namespace Rentetor.Tools.ValueTarget
{
    /// <summary>Shows a number with decimals (a progress ratio...) in a text, through a format ("{0:0.##}" by default).</summary>
    public class FloatTarget : ValueTarget<float>
    {
        [SerializeField] private TMP_Text _text;
        [SerializeField] private string _format = "{0:0.##}";

        protected override void UpdateTarget(float value) => _text.SafeSetText(string.Format(_format, value));
    }
}
