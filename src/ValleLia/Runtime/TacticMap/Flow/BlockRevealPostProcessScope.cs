using System;

namespace Rentetor.ValleLia.TacticMap.Flow
{
    /// <summary>While in scope, the flow's reveals run no post-processor (a restore reveals what was already revealed).</summary>
    public sealed class BlockRevealPostProcessScope : IDisposable
    {
        private TacticMapFlowManager _flow;

        public static BlockRevealPostProcessScope Pool(TacticMapFlowManager flow)
        {
            flow.RevealBlocks++;
            return new BlockRevealPostProcessScope { _flow = flow };
        }

        public void Dispose()
        {
            if (_flow != null) _flow.RevealBlocks--;
            _flow = null;
        }
    }
}
