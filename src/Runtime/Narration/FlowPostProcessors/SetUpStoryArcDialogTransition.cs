/*
 * Picks the story arc dialog for the tutorial characters and the current character list and sets
 * it in the story arc context. When the table has no dialog, the context is cleared instead. All
 * the work is done before the coroutine's only yield break.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class SetUpStoryArcDialogTransition : TransitionView
    {
        [SerializeField] private List<CharacterSheet> _tutoCharacters;
        [SerializeField] private CharacterList _characters;
        [SerializeField] private CharacterStoryArcsTable _storyArcsTable;
        [SerializeField] private StoryArcDialogContext _context;

        protected override IEnumerator GetRun()
        {
            using (PoolableList<CharacterSheet>.Pool(out var sheets))
            {
                // Tutorial characters are added first, and nulls and duplicates are skipped, so a
                // character in both lists appears once.
                sheets.AddRangeNotNullNoDuplicate(_tutoCharacters);
                sheets.AddRangeNotNullNoDuplicate(_characters.GetValue);
                
                if (_storyArcsTable.TryGetDialog(sheets, out _, out var dialog))
                {
                    _context.Set(dialog);
                }
                else
                {
                    _context.Clear();
                }
            }
            yield break;
        }
    }
}
