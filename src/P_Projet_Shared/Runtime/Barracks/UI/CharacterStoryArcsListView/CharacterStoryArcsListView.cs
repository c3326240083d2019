/*
 * Shows the story-arc dialogs of the given character sheet by looking the sheet up in the arcs
 * table and passing that arc's dialogs to the list controller.
 */
using UnityEngine;

using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [AddComponentMenu("MetalSlug/Barracks/UI/CharacterStoryArcsListView")]
    internal class CharacterStoryArcsListView : CharacterSheetUiElement
    {
        [SerializeField]
        private CharacterStoryArcsTable _table;
        [SerializeField]
        private StoryArcDialogListControllerWrapper _list;

        protected override void SetUp(CharacterSheet sheet)
        {
            // A null sheet, or one with no arc in the table, returns without changing the list.
            if (sheet.IsNull() || !_table.TryGet(sheet, out var storyArc))
            {
                return;
            }

            // The pooled list is released once SetItems returns.
            using (PoolableList<ConditionalStoryArcDialog>.Pool(out var dialogs))
            {
                storyArc.Fill(dialogs);

                _list.SetItems(dialogs);
            }
        }
    }
}
