/*
 * Ties a list item controller to ConditionalStoryArcDialog data, its reference asset, its UI
 * elements and its StoryArcDialogUI view.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    [AddComponentMenu("MetalSlug/Narration/StoryArcDialogControllerItem")]
    public class StoryArcDialogControllerItem 
        : UIControllerItem<ConditionalStoryArcDialog, StoryArcDialogReference, StoryArcDialogUiElement, StoryArcDialogUI> 
    { }
}
