/*
 * Asset that holds a shared reference to one weapon data context, so separate components can read
 * the same instance.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = nameof(WeaponDataContextReference), menuName = "MetalSlug/PlayerRun/" + nameof(WeaponDataContextReference))]
    internal class WeaponDataContextReference : Reference<WeaponDataContext> { }
}
