using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace Rentetor.Tools.Localization
{
    /// <summary>A variable that a localized text formats in: its value (a weapon...) and the text style it is written with (an upgrade's, a downgrade's...).</summary>
    public class LocalizeStringVariable : MonoBehaviour
    {
        [SerializeField] private string _style;

        public string Style => _style;

        public void SetStyle(string style) => _style = style;

        public IVariable Variable { get; set; }
    }
}
