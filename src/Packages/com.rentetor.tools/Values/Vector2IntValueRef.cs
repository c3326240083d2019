/*
 * A Vector2Int ValueReference field that holds either a constant or a Vector2IntValue asset.
 */
using System;
using Rentetor;
using UnityEngine;

namespace Values
{
    [Serializable]
    public class Vector2IntValueRef : ValueReference<Vector2Int, Vector2IntValue>
    {
        public Vector2IntValueRef(Vector2Int value) : base(value)
        {
        }

        /// <summary>
        /// A null reference converts to the default, Vector2Int.zero.
        /// </summary>
        public static implicit operator Vector2Int(Vector2IntValueRef value) => value.SafeGetOrDefault();
    }
}
