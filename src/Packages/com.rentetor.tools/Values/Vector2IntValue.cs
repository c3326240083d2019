/*
 * A concrete asset type for Value<Vector2Int>, which the editor can create from its Create menu.
 */
using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "Vector2IntValue", menuName = "Rentetor/Values/Vector2IntValue")]
    public class Vector2IntValue : Value<Vector2Int>
    {
    }
}
