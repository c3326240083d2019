/*
 * A concrete asset type for Value<Color>, which the editor can create from its Create menu.
 */
using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "ColorValue", menuName = "Rentetor/Values/ColorValue")]
    public class ColorValue : Value<Color>
    {
    }
}
