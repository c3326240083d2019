/*
 * Debug window that lists every dialog the radio setup knows, colours green those whose conditions
 * pass, and offers a button per dialog that jumps straight to it. Validity is computed only when
 * the window opens, so the colours show the state at that moment rather than live.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.IMGUI;
using Sirenix.Utilities;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public class RadioAdminInterface : BaseAdminInterface
    {
        [SerializeField] private SetUpRadioTransmissionDialogPostProcessor _setupDialog;
        [SerializeField] StateActivator _activator;

        private List<ConditionalDialog> _dialogs;
        private List<ConditionalDialog> Dialogs => _dialogs ??= new List<ConditionalDialog>(100);

        private Dictionary<ConditionalDialog, bool> _validity;
        private Dictionary<ConditionalDialog, bool> Validity => _validity ??= new Dictionary<ConditionalDialog, bool>(100);

        protected override void DrawTool(int windowID)
        {
            foreach (var dialog in Dialogs)
            {
                using (new GUILayout.HorizontalScope())
                using (new GUIColorScope(GetColor(dialog))) this.Dialog(dialog);
            }
        }

        public override void Toggle()
        {
            base.Toggle();
            if (!Active) return;
            // Runs only on opening; closing leaves the cached list and validity as they were.
            using (_setupDialog.PoolAllDialogs(out var list))
            {
                Dialogs.Synchronize(list);
                Validity.Clear();
                foreach (var dialog in list)
                {
                    var valid = dialog.EvaluateConditions();
                    Validity[dialog] = valid;
                }
            }
        }

        Color GetColor(ConditionalDialog dialog)
        {
            return Validity.SafeGetValue(dialog) ? Color.green : GUI.color;
        }

        void Dialog(ConditionalDialog dialog)
        {
            void Apply()
            {
                _setupDialog.SetUp(dialog);
                _activator.RequestNextState();
                // Setting up the dialog and changing state alters what the window would draw, so
                // ExitGUI abandons the rest of this GUI pass.
                GUIUtility.ExitGUI();
            }
            if (GUILayout.Button(dialog.UniqueId.Replace("dialogue_", string.Empty))) Apply();
        }
    }
}
