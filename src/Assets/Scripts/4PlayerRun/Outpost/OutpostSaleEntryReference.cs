/*
 * A reference asset holding one chosen sale entry, so several components can observe the same
 * choice.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    [CreateAssetMenu(fileName = "OutpostSaleEntryReference", menuName = "MetalSlug/PlayerRun/Outpost/OutpostSaleEntryReference")]
    internal class OutpostSaleEntryReference : Reference<OutpostSaleEntry> { }
}
