/*
 * Editor-created asset holding one shared medal reward choice context.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "MedalRewardChoiceContext.reference.asset",
        menuName = "MetalSlug/PlayerRun/Medal/MedalRewardChoiceReference")]
    public class MedalRewardChoiceReference : Reference<MedalRewardChoiceContext> { }
}
