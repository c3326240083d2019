using System.Collections.Generic;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    /// <summary>The hits waiting to land on the map.</summary>
    [CreateAssetMenu(fileName = "DelayedHitsListValue", menuName = "ValleLia/TacticMap/DelayedHitsListValue")]
    public class DelayedHitsListValue : ListValue<DelayedHit>
    {
        public IReadOnlyList<DelayedHit> Hits => GetValue;
    }
}
