using UnityEngine;

namespace Values
{
    [CreateAssetMenu(fileName = "IntValue", menuName = "Rentetor/Values/IntValue")]
    public class IntValue : Value<int>
    {
    }
}
