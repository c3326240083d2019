using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The special action picked (a strategic asset offered...).</summary>
    [CreateAssetMenu(fileName = "SpecialActionProxyReference", menuName = "ValleLia/TacticMap/SpecialActionProxyReference")]
    public class SpecialActionProxyReference : Reference<SpecialActionProxy>
    { }
}
