using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    /// <summary>A hit that lands on a spot of the map after some turns (a bombing...).</summary>
    [Serializable]
    public class DelayedHit
    {
        public Vector3 position;
        public int turnsLeft;
    }
}
