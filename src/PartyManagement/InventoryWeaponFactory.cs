/*
 * Scriptable object that checks and performs swaps between two weapon slot contexts and animates
 * the move. CanSwapSlot refuses while the block flag is set or any earlier swap routine is still
 * running, then defers to the party save data. SwapSlot starts SwapRoutine and stores it in
 * Routines, the list CanSwapSlot inspects. The routine launches slide animations, applies the swap
 * under update locks and blanks both slots while the animations run. Once they finish, it writes
 * the held data back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Attributes.Drawers;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "InventoryWeaponFactory.asset", 
        menuName = "MetalSlug/PlayerRun/InventoryWeaponFactory")]
    internal class InventoryWeaponFactory : RentetorScriptableObject
    {
        [SerializeField]
        private PartySaveData _playerParty = null;
        [SerializeField]
        private Inventory _inventory = null;
        [SerializeField]
        private AbilitiesTable _abilitiesTable = null;
        [SerializeField]
        private WeaponSlotsConstraints _slotConstraints = null;
        [SerializeField]
        private WeaponMasteryTable _weaponMasteryTable = null;
        [SerializeField]
        private CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory = null;
        [SerializeField]
        private Rentetor.ValleLia.Characteristics.Characteristic _maxAmmo = null;
        [SerializeField]
        [SubassetDrawer(AssetName = ".isBlocked")]
        private BoolValue _blockChange = null;
        [SerializeField]
        private WeaponDataElementTable _slotElementTable = null;
        [SerializeField]
        private RectTransformReference _animationRoot = null;
        [SerializeField]
        private FloatValueRef _animationDuration = null;
        [SerializeField]
        private CurveValueRef _animationCurve = null;

        /// <summary>
        /// Created lazily and shared by SwapSlot and CanSwapSlot. Any routine still running here
        /// blocks further swaps.
        /// </summary>
        private List<WaitForRentetorCoroutine> _routines = null;
        private List<WaitForRentetorCoroutine> Routines => _routines ?? (_routines = new List<WaitForRentetorCoroutine>());

        public bool CanSwapSlot(WeaponDataContext from, WeaponDataContext to)
        {
            // && short-circuits, so the party save check runs only when the block flag is off and
            // no swap routine is running.
            return !_blockChange.SafeGetValue() &&
                    !CoroutineHelper.IsAnyRunningRoutines(this.Routines, out _) &&
                    _playerParty.CanSwapSlot(_inventory, _slotConstraints, _weaponMasteryTable, _abilitiesTable, from, to);
        }

        public void SwapSlot(WeaponDataContext from, WeaponDataContext to)
        {
            List<WaitForRentetorCoroutine> routines = this.Routines;
            // Finished routines are pruned before adding the new one, so the list does not grow
            // with every swap.
            CoroutineHelper.ClearStoppedRoutines(routines);

            CoroutineHelper.StartAndAddRoutine(this.SwapRoutine(from, to), routines);
        }

        private IEnumerator SwapRoutine(WeaponDataContext from, WeaponDataContext to)
        {
            // A context with no UI element in the table still swaps its data but gets no
            // animation.
            bool anyFrom = this.TryGetElement(from, out WeaponDataElement fromElement);
            bool anyTo = this.TryGetElement(to, out WeaponDataElement toElement);

            using (PoolableList<WaitForRentetorCoroutine>.Pool(out List<WaitForRentetorCoroutine> routines))
            {
                if (anyFrom)
                {
                    // Each element slides toward the other's position. Both animations start
                    // before the data swap, so AnimSlot sees the sheets as they were before it.
                    CoroutineHelper.StartAndAddRoutine(this.AnimSlot(from, fromElement, toElement), routines);
                }
                if (anyTo)
                {
                    CoroutineHelper.StartAndAddRoutine(this.AnimSlot(to, toElement, fromElement), routines);
                }

                // Both locks are held until the routine ends, covering the swap, the wait for the
                // animations and the write-back.
                using (_playerParty.LockUpdate())
                using (_inventory.LockUpdate())
                {
                    _playerParty.SwapSlot(_inventory, _characteristicWeaponModifiersFactory, _maxAmmo, _slotConstraints, 
                        _weaponMasteryTable, _abilitiesTable, from, to);

                    // Taken after the swap, so these hold the post-swap sheets. The using blocks
                    // dispose them after they have been pushed back.
                    using (WeaponDataContext fromData = this.PopDataFromSlot(from))
                    using (WeaponDataContext toData = this.PopDataFromSlot(to))
                    {
                        // While waiting, both live slot contexts have a null sheet.
                        yield return CoroutineHelper.WaitForRoutines(routines);

                        if (anyFrom)
                        {
                            // Proxies are cleared before the data returns, so the proxy and the
                            // restored slot are not shown together.
                            fromElement.ClearProxy();
                        }
                        if (anyTo)
                        {                            
                            toElement.ClearProxy();
                        }

                        this.PushDataToSlot(from, fromData);
                        this.PushDataToSlot(to, toData);
                    }
                }
            }
        }

        private WeaponDataContext PopDataFromSlot(WeaponDataContext from)
        {
            // Keeps what Pool() returns as the backup, then nulls the live sheet and fires the
            // update callback so listeners see an empty slot during the animation.
            WeaponDataContext data = from.Pool();
            from.sheet = null;
            from.CallUpdateCallback();

            return data;
        }

        private void PushDataToSlot(WeaponDataContext to, WeaponDataContext backup)
        {
            // If the slot's owner changed while the routine waited, nothing is written back and
            // the slot keeps its null sheet.
            if (backup.owner != to.owner)
            {
                Debug.LogError("Inventory Swap can't restore weapon data because the owner has change.", this);

                return;
            }

            to.sheet = backup.sheet;
            to.CallUpdateCallback();
        }

        private IEnumerator AnimSlot(WeaponDataContext context, WeaponDataElement element, WeaponDataElement target)
        {
            // Returns null, so no proxy is created, when either element is missing or the slot has
            // no sheet. For example, moving a weapon into an empty slot animates only the filled
            // side.
            if (element.IsNull() || target.IsNull())
            {
                return null;
            }

            if (context == null || context.sheet == null)
            {
                return null;
            }

            // Moves the element's proxy, created under the animation root, to the target element's
            // position using the configured duration and curve.
            return element.GetProxy(_animationRoot.SafeGetObject()).transform.LerpPosition(
                _animationDuration, target.Position, _animationCurve);
        }

        private bool TryGetElement(WeaponDataContext context, out WeaponDataElement element)
        {
            // False when no UI element is registered for this context.
            return _slotElementTable.TryGetValue(context, out element);
        }
    }
}
