/*
 * A concrete asset type for Value<int>, with a conversion that reads a null asset as 0.
 */
using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "IntValue", menuName = "Rentetor/Values/IntValue")]
    public class IntValue : Value<int>
    {
        public static implicit operator int(IntValue value) => value != null ? value.GetValue : 0;
    }
}
