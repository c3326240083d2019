using System;
using UnityEngine;
using UnityEngine.Localization.SmartFormat;

namespace Rentetor.Tools
{
    /// <summary>A smart format an object is written with (e.g. "{DisplayName}").</summary>
    [Serializable]
    public class SFormat
    {
        [SerializeField] private string _format = "{DisplayName}";

        public string Format(object value) => Smart.Format(_format, value);
    }
}
