using System;
using System.Text;
using System.Text.RegularExpressions;
using Rentetor.Tools.GUI;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.Localization.SmartFormat.Core.Extensions;
using UnityEngine.Localization.SmartFormat.Core.Parsing;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace Rentetor.Tools.Localization
{
    /// <summary>
    /// A variable that a localized text formats in: its value (a weapon...) and the text style it is written with (an upgrade's,
    /// a downgrade's...). The text (when there is one) is written again whenever the variable or its value changes: each
    /// placeholder of its format is written by a localizable value as the placeholder asks (e.g. {owner}).
    /// </summary>
    public class LocalizeStringVariable : MonoBehaviour
    {
        private static readonly Regex Placeholder = new Regex(@"\{([^{}]*)\}");

        [SerializeField] private string _style;
        [SerializeField] private TMP_Text _text;
        [SerializeField] private string _format;

        private IVariable _variable;
        private Action _onValueChanged;

        public string Style => _style;

        public void SetStyle(string style) => _style = style;

        public IVariable Variable
        {
            get => _variable;
            set
            {
                (_variable as IUpdateable)?.RegisterUpdateCallback(_onValueChanged ??= Write, false);
                _variable = value;
                (_variable as IUpdateable)?.RegisterUpdateCallback(_onValueChanged ??= Write, true);
                Write();
            }
        }

        private void Write()
        {
            object value = _variable?.GetSourceValue();
            if (_text == null) return;
            if (value is not ILocalizable localizable)
            {
                _text.SafeSetText(value == null ? null : Smart.Format(_format, value));
                return;
            }
            _text.SafeSetText(Placeholder.Replace(_format, match =>
            {
                var info = new FormattingInfo(match.Groups[1].Value);
                localizable.WriteLocalization(info);
                return info.Written.ToString();
            }));
        }

        private class FormattingInfo : IFormattingInfo
        {
            public FormattingInfo(string format) => Format = new Format(format);

            public Format Format { get; }
            public StringBuilder Written { get; } = new StringBuilder();

            public void Write(string text) => Written.Append(text);
        }
    }
}
