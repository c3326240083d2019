/*
 * Binds the generic list-checking reference transition to character sheets, adding no behavior of
 * its own.
 */
using System.Collections.Generic;

using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class EnsureCharacterFromListTransition : EnsureReferenceFromListTransition<CharacterSheet, CharacterReference, List<CharacterSheet>, CharacterListValueRef> { }
}
