using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.TeamSelection
{
    /// <summary>The team picked for the run, its first member leading.</summary>
    [CreateAssetMenu(fileName = "TeamConfig", menuName = "ValleLia/TeamSelection/TeamConfig")]
    public class TeamConfig : ListValue<CharacterConfig>
    {
        public CharacterConfig this[int index] => _value[index];

        public bool Contains(CharacterSheet sheet) => _value.Exists(member => member.Sheet == sheet);

        /// <summary>Adds the character to the team, or takes it out when it is in already.</summary>
        public void Toggle(CharacterSheet sheet)
        {
            if (Contains(sheet)) _value.RemoveAll(member => member.Sheet == sheet);
            else _value.Add(new CharacterConfig(sheet));
            CallUpdate();
        }

        public void AddRange(List<CharacterConfig> members)
        {
            _value.AddRange(members);
            CallUpdate();
        }

        /// <summary>Empties the team (once it has been handed on to the run).</summary>
        public void ClearSheets() => Clear();
    }
}
