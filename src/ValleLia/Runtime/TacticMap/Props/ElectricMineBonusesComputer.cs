using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>The mines of the map that give their bonus (electric mines), found again after a restore.</summary>
    [CreateAssetMenu(fileName = "ElectricMineBonusesComputer", menuName = "ValleLia/TacticMap/ElectricMineBonusesComputer")]
    public class ElectricMineBonusesComputer : RentetorScriptableObject
    {
        [SerializeField] private TacticMapFlowManager _flow;

        private readonly List<LandMine> _mines = new List<LandMine>();

        public void RestoreBonuses()
        {
            _mines.Clear();
            using (_flow.TacticMap.PoolPropModules(out List<ElectricMine> mines))
            {
                _mines.AddRange(mines);
            }
        }
    }
}
