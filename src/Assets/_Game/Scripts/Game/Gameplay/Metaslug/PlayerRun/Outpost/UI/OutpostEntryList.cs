/*
 * Asset type holding a list of outpost entries, creatable from the editor menu.
 */
using Values;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    [CreateAssetMenu(fileName = "OutpostEntryList", menuName = "MetalSlug/PlayerRun/Outpost/OutpostEntryList")]
    internal class OutpostEntryList : ListValue<OutpostEntry>
    {

    }
}
