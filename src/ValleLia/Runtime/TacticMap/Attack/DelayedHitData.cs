/*
 * Saved form of a DelayedHit. The attacker is kept as its ToString text, and a hit with no
 * attacker saves a null id.
 */
using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    /// <summary>The saved form of a <see cref="DelayedHit"/>.</summary>
    [Serializable]
    public struct DelayedHitData
    {
        public Vector3 position;
        public int turnsLeft;
        public string attackerId;

        public DelayedHitData(DelayedHit hit)
        {
            position = hit.position;
            turnsLeft = hit.turnsLeft;
            attackerId = hit.attacker?.ToString();
        }
    }
}
