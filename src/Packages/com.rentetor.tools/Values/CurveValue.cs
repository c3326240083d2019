/*
 * A concrete asset type for Value<AnimationCurve>, which the editor can create from its Create
 * menu.
 */
using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "CurveValue", menuName = "Rentetor/Values/CurveValue")]
    public class CurveValue : Value<AnimationCurve>
    {
    }
}
