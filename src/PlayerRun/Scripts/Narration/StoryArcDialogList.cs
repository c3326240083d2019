/*
 * Inspector-creatable list asset that holds ConditionalStoryArcDialog entries.
 */
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    [CreateAssetMenu(menuName = "MetalSlug/Narration/StoryArcDialogList", fileName = "ConditionalStoryArcDialog.list.asset")]
    public class StoryArcDialogList : ListValue<ConditionalStoryArcDialog> { }
}
