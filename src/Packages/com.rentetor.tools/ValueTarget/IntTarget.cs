using TMPro;
using UnityEngine;

namespace Rentetor.Tools.ValueTarget
{
    /// <summary>Shows a number in a text, through a format ("{0}" by default).</summary>
    public class IntTarget : ValueTarget<int>
    {
        [SerializeField] private TMP_Text _text;
        [SerializeField] private string _format = "{0}";

        protected override void UpdateTarget(int value) => _text.SafeSetText(string.Format(_format, value));
    }
}
