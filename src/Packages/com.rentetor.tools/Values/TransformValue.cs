/*
 * A concrete asset type for Value<Transform>, which the editor can create from its Create menu.
 */
using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "TransformValue", menuName = "Rentetor/Values/TransformValue")]
    public class TransformValue : Value<Transform>
    {
    }
}
