/*
 * Editor-created asset that holds the shared drag selector, which drag sources register into and
 * drop targets read from.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "InventoryWeaponDragSelectorReferencereference.asset",
        menuName = "MetalSlug/PlayerRun/InventoryWeaponDragSelectorReference")]
    internal class InventoryWeaponDragSelectorReference : Reference<InventoryWeaponDragSelector> { }
}
