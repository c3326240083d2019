using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Audio
{
    /// <summary>The sound parameters of each character (its voice, its size...), set on the sounds it makes.</summary>
    [CreateAssetMenu(fileName = "CharacterAudioParameterTable", menuName = "ValleLia/TacticMap/Audio/CharacterAudioParameterTable")]
    public class CharacterAudioParameterTable : RentetorScriptableObject
    {
        [Serializable]
        private class Entry
        {
            public CharacterSheet character;
            public string parameter;
            public float value;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public void Fill(CharacterInstance unit, Dictionary<string, float> parameters)
        {
            foreach (Entry entry in _entries)
            {
                if (entry.character == unit.Sheet) parameters[entry.parameter] = entry.value;
            }
        }
    }
}
