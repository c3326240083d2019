/*
 * Met as soon as the assigned inventory holds at least one weapon; a missing inventory makes the
 * condition false rather than throwing.
 */
using Rentetor.Tools;
using Rentetor.Tools.Tutorials;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    [CreateAssetMenu(fileName = "PutWeaponInInventoryTutorialCondition.tutoCondition.asset", menuName = "MetalSlug/Tutorials/PutWeaponInInventoryTutorialCondition")]
    internal class PutWeaponInInventoryTutorialCondition : TutorialCondition
    {
        [SerializeField] 
        private Inventory _inventory;

        protected override bool Compute()
        {
            return _inventory.IsNotNull() && _inventory.WeaponsCount > 0;
        }
    }
}
