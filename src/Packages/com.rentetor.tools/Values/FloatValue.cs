/*
 * A concrete asset type for Value<float>, which the editor can create from its Create menu.
 */
using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "FloatValue", menuName = "Rentetor/Values/FloatValue")]
    public class FloatValue : Value<float>
    {
    }
}
