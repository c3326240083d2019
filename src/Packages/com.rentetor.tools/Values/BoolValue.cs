/*
 * A concrete asset type for Value<bool>, which the editor can create from its Create menu.
 */
using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "BoolValue", menuName = "Rentetor/Values/BoolValue")]
    public class BoolValue : Value<bool>
    {
    }
}
