using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    /// <summary>A hit that lands on a spot of the map after some turns (a bombing...), from its attacker.</summary>
    [Serializable]
    public class DelayedHit
    {
        public Vector3 position;
        public int turnsLeft;
        [NonSerialized] public CharacterInstance attacker;
        [NonSerialized] public TacticMapGraph map;

        /// <summary>A saved hit of <paramref name="attacker"/>, back on <paramref name="tacticMap"/>.</summary>
        public static DelayedHit Pool(TacticMapGraph tacticMap, CharacterInstance attacker, DelayedHitData data)
        {
            return new DelayedHit { position = data.position, turnsLeft = data.turnsLeft, attacker = attacker, map = tacticMap };
        }
    }
}
