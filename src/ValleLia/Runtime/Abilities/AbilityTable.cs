using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>A set of abilities (those a character sheet hides...).</summary>
    [CreateAssetMenu(fileName = "AbilityTable", menuName = "ValleLia/Abilities/AbilityTable")]
    public class AbilityTable : ListValue<Ability>
    { }
}
