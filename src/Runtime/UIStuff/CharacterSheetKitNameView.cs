/*
 * Displays the name of the starting kit recorded as selected for the character in the runtime
 * table. The text is cleared when there is no sheet or no selection has been stored for it yet.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TeamSelection;
using Rentetor.Tools;
using Rentetor.Tools.Tables;
using UnityEngine;

namespace Rentetor.ValleLia.Characters.UI
{
    internal class CharacterSheetKitNameView : CharacterSheetUiElement
    {
        [SerializeField] RentetorText _text = null;
        [SerializeField] CharacterStartingConfigurationsTable _startConfiguration = null;
        [SerializeField] CharacterStartingKitRuntimeTable _selectedStartingKit = null;

        protected override void SetUp(CharacterSheet instance)
        {
            if (instance.IsNull() || !_selectedStartingKit.TryGetValue(instance, out int kitIndex))
            {
                _text.SafeSetText(null);
                return;
            }

            StartingKit config = _startConfiguration.GetConfig(instance, kitIndex);
            _text.SetText(config.kitName);
        }
    }
}
