/*
 * Holds when the macro data reports the selected character as unlocked. When Safe yields null, the
 * id passed to the check is null.
 */
using Rentetor.ValleLia.Characters;
using UnityEngine;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class SeletedCharacterUnlockedCondition : FsmCondition
    {
        [SerializeField] private CharacterReference _selected;
        [SerializeField] private MacroData _macro;


        public override bool IsValid()
        {
            CharacterSheet selected = _selected.SafeGetObject();
            return _macro.GetIsUnlockedCharacter(selected.Safe()?.UniqueId);
        }
    }
}
