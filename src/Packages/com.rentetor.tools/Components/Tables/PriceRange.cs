/*
 * Wraps a Vector2Int price range in a serializable value reference and exposes it as a plain
 * Vector2Int.
 */
using System;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    [Serializable]
    public struct SPriceRange
    {
        [SerializeField] private Vector2IntValueRef _range;

        public SPriceRange(Vector2Int range) {
            _range = new Vector2IntValueRef(range);
        }
        
        public Vector2Int Range => _range;
    }
}
