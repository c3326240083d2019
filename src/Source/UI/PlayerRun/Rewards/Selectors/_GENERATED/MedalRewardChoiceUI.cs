/*
 * Selectable UI for medal reward choices; all behaviour comes from its generic base, typed with
 * the choice context, reference and element types.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/PlayerRun/Medal/MedalRewardChoiceUI")]
    public class MedalRewardChoiceUI : SelectableUI<MedalRewardChoiceContext, MedalRewardChoiceReference, MedalRewardChoiceUiElement>
    {

    }
}
