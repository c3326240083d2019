/*
 * Binds the generic selectable UI bridge to story-arc dialogs, their reference, UI element and UI
 * types.
 */
using UnityEngine;

using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [AddComponentMenu("MetalSlug/Narration/StoryArcDialogBridge")]
    internal class StoryArcDialogBridge : SelectableUIBride<ConditionalStoryArcDialog, StoryArcDialogReference, StoryArcDialogUiElement, StoryArcDialogUI> { }
}
