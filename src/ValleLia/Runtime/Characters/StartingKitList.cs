using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>A list of starting kits (those of the character shown).</summary>
    [CreateAssetMenu(fileName = "StartingKitList", menuName = "ValleLia/Characters/StartingKitList")]
    public class StartingKitList : ListValue<StartingKit>
    { }
}
