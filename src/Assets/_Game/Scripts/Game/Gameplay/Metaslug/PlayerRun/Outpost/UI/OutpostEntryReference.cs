/*
 * Asset type holding a reference to one outpost entry, which the entry selector uses to store its
 * selection.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    [CreateAssetMenu(fileName = "OutpostEntryReference", menuName = "MetalSlug/PlayerRun/Outpost/OutpostEntryReference")]
    internal class OutpostEntryReference : Reference<OutpostEntry>
    {

    }
}
