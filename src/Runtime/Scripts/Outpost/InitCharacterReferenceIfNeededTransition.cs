/*
 * Fills the shared character reference with the party's first character when the transition runs.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class InitCharacterReferenceIfNeededTransition : TransitionView
    {
        [SerializeField]
        private PartySaveData _party;
        [SerializeField]
        private Values.BoolValueRef _initOnlyIfReferenceIsNull = new Values.BoolValueRef(true);
        [SerializeField]
        private CharacterReference _reference;
        
        protected override IEnumerator GetRun()
        {
            // With the flag on, which is the default, a reference that is already set is kept;
            // with it off, the reference is overwritten every time.
            if (_initOnlyIfReferenceIsNull.SafeGetOrDefault() 
                && _reference.SafeGetObject().IsNotNull())
                yield break;
            
            // Index 0 is the first party slot, and whatever it yields is stored as is.
            CharacterSheet sheet = _party.GetCharacter(0);
            _reference.SafeSetObject(sheet);
            yield break;
        }
    }
}
