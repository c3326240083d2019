/*
 * Chooses a radio transmission dialog from a list of conditional dialog tables and sets it, with
 * the first party character, into the transmission context. PostProcess takes the first valid
 * dialog it finds, table by table in list order, and returns false with no coroutine.
 * PoolAllDialogs and SetUp let other code list every dialog and set one directly.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "SetUpRadioTransmissionDialogPostProcessor.flowPostProcessor.asset", menuName = "MetalSlug/PlayerRun/Narration/SetUpRadioTransmissionDialogPostProcessor")]
    internal class SetUpRadioTransmissionDialogPostProcessor : FlowPostProcessor
    {
        [SerializeField] private TransmissionDialogContext _context;
        [SerializeField] private PartySaveData _playerParty;
        [SerializeField] private List<ConditionalDialogsTable> _tables;
        [SerializeField] private bool _overrideExistingDialog;

        /// <summary>
        /// Dialogs from all tables are added in table order. The returned handle owns the filled
        /// list, so the caller disposes of it when done with dialogs.
        /// </summary>
        public PoolableList<ConditionalDialog> PoolAllDialogs(out List<ConditionalDialog> dialogs)
        {
            var result = PoolableList<ConditionalDialog>.Pool(out dialogs);
            foreach (var table in _tables)
            {
                table.FillDialogs(dialogs);
            }
            return result;
        }
        
        public void SetUp(ConditionalDialog dialog)
        {
            // A null dialog clears the context instead of setting an empty one.
            if (dialog.IsNull())
            {
                _context.Clear();
                return;
            }
            // The character at index 0 of the saved party is set with the dialog.
            var character = _playerParty.GetCharacter(0);
            _context.Set(dialog.Dialog, character);
        }
        
        protected override bool PostProcess(out IEnumerator postProcess)
        {
            postProcess = null;
            // An existing dialog is kept unless override is on.
            if (!_overrideExistingDialog && _context.HasDialog)
                return false;
            
            // The result is not checked. When no table has a valid dialog, dialog is null and the
            // context is set with null.
            TryGetDialog(out var dialog);
            var character = _playerParty.GetCharacter(0);
            _context.Set(dialog, character);
            
            return false;
        }

        private bool TryGetDialog(out Dialog dialog)
        {
            foreach (var table in _tables)
            {
                if (table.TryGetValidDialog(out dialog))
                {
                    return true;
                }
            }
            dialog = null;
            return false;
        }
    }
}
