/*
 * Abstract base for UI elements that show parts of a ConditionalStoryArcDialog.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    [AddComponentMenu("MetalSlug/Narration/StoryArcDialogUiElement")]
    public abstract class StoryArcDialogUiElement : SelectableUiElement<ConditionalStoryArcDialog> { }
}
