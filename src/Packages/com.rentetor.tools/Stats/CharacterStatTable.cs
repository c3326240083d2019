using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.Tools.Stats
{
    /// <summary>Stats counted per character.</summary>
    [CreateAssetMenu(fileName = "CharacterStatTable", menuName = "Rentetor/Stats/CharacterStatTable")]
    public class CharacterStatTable : StatTable<CharacterSheet>
    {
    }
}
