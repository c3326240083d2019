using System.Collections.Generic;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// A list of character sheets (the playable characters, a team...).
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterList", menuName = "ValleLia/Characters/CharacterList")]
    public class CharacterList : ListValue<CharacterSheet>
    {
        public bool TryGetSheet(string uniqueId, out CharacterSheet sheet)
        {
            sheet = GetValue.Find(s => s != null && s.UniqueId == uniqueId);
            return sheet != null;
        }

        /// <summary>Adds the sheets, calling the listeners once.</summary>
        public void AddRange(List<CharacterSheet> sheets)
        {
            _value.AddRange(sheets);
            CallUpdate();
        }
    }
}
