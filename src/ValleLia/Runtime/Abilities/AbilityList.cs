using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// The abilities a screen offers (a level up's choices...).
    /// </summary>
    [CreateAssetMenu(fileName = "AbilityList", menuName = "ValleLia/Abilities/AbilityList")]
    public class AbilityList : ListValue<AbilityContext>
    { }
}
