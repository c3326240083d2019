/*
 * A concrete asset type for Value<RectTransform>, which the editor can create from its Create
 * menu.
 */
using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "RectTransformValue", menuName = "Rentetor/Values/RectTransformValue")]
    public class RectTransformValue : Value<RectTransform>
    {
    }
}
