using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Arsenal;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for the arsenal screen's filling of its party tabs (the first commit has their list, selector and
    /// entries, and nothing that fills the list): an entry per member of the party, in its order.
    /// </summary>
    internal class FillArsenalCharactersTransition : TransitionView
    {
        [SerializeField] private PartySaveData _party;
        [SerializeField] private ArsenalCharacterEntryList _entries;

        protected override IEnumerator GetRun()
        {
            var characters = new List<CharacterSheet>();
            _party.FillPlayerCharacters(characters);
            _entries.Set(characters.ConvertAll(character => new ArsenalCharacterEntry(character)));
            yield return null;
        }
    }
}
