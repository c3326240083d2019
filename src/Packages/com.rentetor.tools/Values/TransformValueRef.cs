/*
 * A Transform ValueReference field that holds either a constant Transform or a TransformValue
 * asset.
 */
using System;
using UnityEngine;

namespace Values
{
    [Serializable]
    public class TransformValueRef : ValueReference<Transform, TransformValue>
    {
        public TransformValueRef(Transform value) : base(value)
        {
        }
    }
}
