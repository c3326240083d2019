/*
 * Abstract base for UI parts that show one medal reward choice; it adds nothing to its generic
 * selectable element base.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/PlayerRun/Medal/" + nameof(MedalRewardChoiceUiElement))]
    public abstract class MedalRewardChoiceUiElement : SelectableUiElement<MedalRewardChoiceContext>
    {
        // Intentionally left empty
    }
}
