/*
 * Adds a tutorial popup after a flow when the current character has an entry in the popup table.
 * The post-process routine is built from that popup, and when there is no entry the method returns
 * false with a null routine.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using UnityEngine;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Tutorials;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class CharacterTutorialPopupFlow : FlowPostProcessor
    {
        [SerializeField] private TutorialFactory _tutorialFactory;
        [SerializeField] private CharacterTutorialPopupTable _popupTable;
        [SerializeField] private CharacterReference _character;


        protected override bool PostProcess(out IEnumerator postProcess)
        {
            CharacterSheet character = _character.SafeGetObject();
            postProcess = null;

            if (_popupTable.TryGetValue(character, out var popup) == false)
                return false;

            postProcess = _tutorialFactory.PopupRoutine(popup);
            return true;
        }
    }
}
