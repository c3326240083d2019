using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Audio
{
    /// <summary>The sound parameters of each character (its voice, its size...), set on the sounds its units make.</summary>
    [CreateAssetMenu(fileName = "CharacterAudioParameterTable", menuName = "ValleLia/TacticMap/Audio/CharacterAudioParameterTable")]
    public class CharacterAudioParameterTable : AudioParameterTable<CharacterSheet>
    {
        public void Fill(CharacterInstance unit, Dictionary<string, float> parameters) => Fill(unit.Sheet, parameters);
    }
}
