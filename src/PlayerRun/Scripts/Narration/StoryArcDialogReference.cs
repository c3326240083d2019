/*
 * Inspector-creatable asset holding a reference to a single ConditionalStoryArcDialog.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    [CreateAssetMenu(menuName = "MetalSlug/Narration/StoryArcDialogReference", fileName = "ConditionalStoryArcDialog.reference.asset")]
    public class StoryArcDialogReference : Tools.References.Reference<ConditionalStoryArcDialog> { }
}
