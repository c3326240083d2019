/*
 * A concrete asset type for Value<Gradient>, which the editor can create from its Create menu.
 */
using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "ColorGradientValue", menuName = "Rentetor/Values/ColorGradientValue")]
    public class ColorGradientValue : Value<Gradient>
    {
    }
}
