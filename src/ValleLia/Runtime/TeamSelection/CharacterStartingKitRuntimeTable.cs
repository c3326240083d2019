using Rentetor.Tools.Tables;
using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.TeamSelection
{
    /// <summary>
    /// The starting kit index picked for each character during the team selection (runtime only).
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterStartingKitRuntimeTable", menuName = "ValleLia/TeamSelection/CharacterStartingKitRuntimeTable")]
    public class CharacterStartingKitRuntimeTable : RuntimeTable<CharacterSheet, int>
    { }
}
