using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// The character picked or shown by a screen.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterReference", menuName = "ValleLia/Characters/CharacterReference")]
    public class CharacterReference : Reference<CharacterSheet>
    { }
}
