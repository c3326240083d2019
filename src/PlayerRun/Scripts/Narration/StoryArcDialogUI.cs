/*
 * StoryArcDialogUI is the selectable UI for ConditionalStoryArcDialog, bound through
 * StoryArcDialogReference.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    using DialogUI = Rentetor.Tools.GUI.SelectableUI<ConditionalStoryArcDialog, StoryArcDialogReference, StoryArcDialogUiElement>;

    [AddComponentMenu("MetalSlug/Narration/StoryArcDialogUI")]
    public class StoryArcDialogUI : DialogUI { }
}
