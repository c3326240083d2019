using UnityEngine;
using Values;

namespace Rentetor.ValleLia.TacticMap.UI
{
    /// <summary>Special actions as a list shows them (the party's strategic assets...).</summary>
    [CreateAssetMenu(fileName = "SpecialActionUiContextList", menuName = "ValleLia/TacticMap/SpecialActionUiContextList")]
    public class SpecialActionUiContextList : ListValue<SpecialActionUiContext>
    { }
}
