using UnityEngine;

namespace Rentetor.Tools.Stats
{
    /// <summary>A kind of event counted by the stat tables (its asset name is its id in the save).</summary>
    [CreateAssetMenu(fileName = "Statistic", menuName = "Rentetor/Stats/Statistic")]
    public class Statistic : RentetorScriptableObject
    {
        public string UniqueId => name;
    }
}
