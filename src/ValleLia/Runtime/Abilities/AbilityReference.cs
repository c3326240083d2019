using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// The ability picked on a screen.
    /// </summary>
    [CreateAssetMenu(fileName = "AbilityReference", menuName = "ValleLia/Abilities/AbilityReference")]
    public class AbilityReference : Reference<AbilityContext>
    { }
}
