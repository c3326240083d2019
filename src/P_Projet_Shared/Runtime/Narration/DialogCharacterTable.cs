/*
 * Runtime table from speaker id to dialog character controller; OpenStoryArcTransition clears and
 * refills it for each dialog.
 */
using UnityEngine;

using Rentetor.Tools.Tables;

using Characters = Rentetor.ValleLia.Characters;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "DialogCharacterTable.table.asset", menuName = "MetalSlug/PlayerRun/Narration/DialogCharacterTable")]
    internal class DialogCharacterTable : RuntimeTable<string, DialogCharacterController>
    { }
}
