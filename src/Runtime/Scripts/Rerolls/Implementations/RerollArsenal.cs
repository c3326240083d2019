/*
 * Rerolls arsenal mod offers. One seed is drawn from the random thread asset per reroll, and every
 * configured filler refills its entries with the same count and that seed.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public class RerollArsenal : RerollImplementation
    {
        [SerializeField] 
        private int _rewardsCount = 3;
        [SerializeField] 
        private List<FillArsenalModEntries> _fillMod;
        [SerializeField]
        private RandomThreadAsset _random;
        
        public override void Perform()
        {
            int seed = _random.GetRandomSeed();
            foreach (FillArsenalModEntries fillMod in _fillMod)
                fillMod.Fill(_rewardsCount, seed).Foreach();
        }
    }
}
