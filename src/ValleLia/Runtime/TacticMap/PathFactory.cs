using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The paths drawn on the tactic map (a unit's move...), destroyed when the map is left.</summary>
    [CreateAssetMenu(fileName = "PathFactory", menuName = "ValleLia/TacticMap/PathFactory")]
    public class PathFactory : RentetorScriptableObject
    {
        private readonly List<GameObject> _paths = new List<GameObject>();

        public void Clear()
        {
            _paths.ForEach(p => { if (p != null) Destroy(p); });
            _paths.Clear();
        }
    }
}
