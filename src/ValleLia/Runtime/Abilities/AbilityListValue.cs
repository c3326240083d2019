using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>A shared list of abilities (those a screen hides...).</summary>
    [CreateAssetMenu(fileName = "AbilityListValue", menuName = "ValleLia/Abilities/AbilityListValue")]
    public class AbilityListValue : ListValue<Ability>
    { }
}
