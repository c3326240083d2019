using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The unit picked on the tactic map.</summary>
    [CreateAssetMenu(fileName = "CharacterInstanceReference", menuName = "ValleLia/TacticMap/CharacterInstanceReference")]
    public class CharacterInstanceReference : Reference<CharacterInstance>
    {
    }
}
