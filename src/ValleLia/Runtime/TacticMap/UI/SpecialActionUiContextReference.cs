using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.UI
{
    /// <summary>The special action picked in a list (the strategic asset to replace...).</summary>
    [CreateAssetMenu(fileName = "SpecialActionUiContextReference", menuName = "ValleLia/TacticMap/SpecialActionUiContextReference")]
    public class SpecialActionUiContextReference : Reference<SpecialActionUiContext>
    { }
}
