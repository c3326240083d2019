using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>An area of effect: the cells it covers around its target.</summary>
    [CreateAssetMenu(fileName = "AoEPatron", menuName = "ValleLia/Abilities/AoEPatron")]
    public class AoEPatron : RentetorScriptableObject
    {
        [SerializeField] private List<Vector2Int> _cells = new List<Vector2Int>();

        public List<Vector2Int> Cells => _cells;
    }
}
