/*
 * A string asset type whose HasValue is false for null or empty text.
 */
using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "StringValue", menuName = "Rentetor/Values/StringValue")]
    public class StringValue : Value<string>
    {
        public bool HasValue => !string.IsNullOrEmpty(_value);
    }
}
