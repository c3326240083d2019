using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>The animations table in use (the character ejected from the car...).</summary>
    [CreateAssetMenu(fileName = "CharacterAnimationsTableReference", menuName = "ValleLia/Characters/CharacterAnimationsTableReference")]
    public class CharacterAnimationsTableReference : Reference<CharacterAnimationsTable>
    { }
}
