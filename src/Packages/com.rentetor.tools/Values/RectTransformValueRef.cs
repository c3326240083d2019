/*
 * A RectTransform ValueReference field that holds either a constant RectTransform or a
 * RectTransformValue asset.
 */
using System;
using UnityEngine;

namespace Values
{
    [Serializable]
    public class RectTransformValueRef : ValueReference<RectTransform, RectTransformValue>
    {
        public RectTransformValueRef(RectTransform value) : base(value)
        {
        }
    }
}
