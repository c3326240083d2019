/*
 * A text table keyed by ConditionalStoryArcDialog. It declares the placeholder names Character,
 * Name and Index, a combined pattern built from them, and a reference to a character story-arcs
 * table.
 */
using Rentetor.Tools.Tables;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    [CreateAssetMenu(menuName = "MetalSlug/Narration/StoryArcDialogTextTable", fileName = "StoryArcDialogTextTable.textTable.asset")]
    internal class StoryArcDialogTextTable : TextTable<ConditionalStoryArcDialog>  
    {
        private const string SmartCharacter = "Character";
        private const string SmartName = "Name";
        private const string SmartIndex = "Index";
        private const string SmartInfo = "{Name}{Character}{+Index}";
        
        [SerializeField] private CharacterStoryArcsTable _storyTable;
    }
}
