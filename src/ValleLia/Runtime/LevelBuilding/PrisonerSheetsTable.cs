using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap;
using UnityEngine;

namespace Rentetor.ValleLia.LevelBuilding
{
    /// <summary>A set of prisoner kinds (those whose rescue gives a reward...).</summary>
    [CreateAssetMenu(fileName = "PrisonerSheetsTable", menuName = "ValleLia/LevelBuilding/PrisonerSheetsTable")]
    public class PrisonerSheetsTable : RentetorScriptableObject
    {
        [SerializeField] private List<PrisonerSheet> _sheets = new List<PrisonerSheet>();

        public bool Contains(PrisonerSheet sheet) => _sheets.Contains(sheet);
    }
}
