using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// A special action a unit can use on the tactic map (strategic assets are special actions kept between missions).
    /// </summary>
    [CreateAssetMenu(fileName = "SpecialActionProxy", menuName = "ValleLia/TacticMap/SpecialActionProxy")]
    public class SpecialActionProxy : RentetorScriptableObject
    {
        public string UniqueId => name;
    }
}
