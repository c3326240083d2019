using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using Rentetor.ValleLia.Pathfinding;
using UnityEngine;

namespace Rentetor.ValleLia.SpecialActions
{
    /// <summary>An air strike sweeping over nodes one after another, each struck after a delay.</summary>
    [CreateAssetMenu(fileName = "AirStrikeAnimationEffect", menuName = "ValleLia/SpecialActions/AirStrikeAnimationEffect")]
    public class AirStrikeAnimationEffect : RentetorScriptableObject
    {
        [SerializeField] private float _delayPerNode = 0.1f;

        /// <summary>Strikes each node in turn, calling <paramref name="onStrike"/> for it.</summary>
        public IEnumerator Run(List<Node> nodes, Action<Node> onStrike)
        {
            foreach (Node node in nodes)
            {
                yield return new RentetorWaitForSeconds(_delayPerNode);
                onStrike?.Invoke(node);
            }
        }
    }
}
