/*
 * Wraps one CharacterSheet as a serializable team member; TeamConfig.Toggle builds one for each
 * character it adds and matches members by Sheet.
 */
using System;
using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.TeamSelection
{
    /// <summary>A member of the team being selected.</summary>
    [Serializable]
    public class CharacterConfig
    {
        [SerializeField] private CharacterSheet _sheet;

        public CharacterConfig(CharacterSheet sheet) => _sheet = sheet;

        public CharacterSheet Sheet => _sheet;
    }
}
