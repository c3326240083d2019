/*
 * A dialog context that also holds the ConditionalStoryArcDialog being played. It passes that
 * arc's inner dialog to the base context, or null when the arc is null. When the dialog is marked
 * read, it flags the arc as played before the base context runs its own marking.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    [CreateAssetMenu(menuName = "MetalSlug/PlayerRun/Narration/ObsoleteTransmissionDialogContext", fileName = "TransmissionDialogContext")]
    internal class StoryArcDialogContext : DialogContext 
    {
        /// <summary>
        /// Not serialized, so the arc lives only at runtime and is not saved into the asset.
        /// </summary>
        [System.NonSerialized] private ConditionalStoryArcDialog _storyArcDialog;
        internal ConditionalStoryArcDialog StoryArcDialog => _storyArcDialog;

        internal void Set(ConditionalStoryArcDialog storyArcDialog) 
        {
            _storyArcDialog = storyArcDialog;
            base.Set(storyArcDialog.Safe()?.dialog);
        }
        
        internal override void MarkDialogAsRead() 
        {
            _storyArcDialog.HasBeenPlayed = true;
            base.MarkDialogAsRead();
        }
    }
}
