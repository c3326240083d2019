/*
 * A selector item that, after each base update, pushes its item to the assigned StoryArcDialogUI
 * view so the view shows the same dialog.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    [AddComponentMenu("MetalSlug/Narration/StoryArcDialogSelectorItem")]
    public class StoryArcDialogSelectorItem : SelectorItem<ConditionalStoryArcDialog> 
    {
        [SerializeField] private StoryArcDialogUI _view;
        
        protected override void OnUpdated() 
        {
            base.OnUpdated();
            // Unity's boolean check also treats a destroyed view as absent.
            if (_view)
            {
                _view.SetInstance(_item);
            }
        }
    }
}
