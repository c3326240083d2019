using System;

namespace Rentetor.Tools
{
    /// <summary>A pool of plain scene objects (separators, decorations) marked with a <see cref="PoolableTransform"/>.</summary>
    [Serializable]
    public class TransformPooler : BehaviourPooler<PoolableTransform>
    {
        public TransformPooler() : base(0)
        {
        }
    }
}
