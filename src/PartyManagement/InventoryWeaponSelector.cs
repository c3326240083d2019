/*
 * Makes a weapon slot UI element a drag source that puts itself into the shared drag reference.
 * Clicking a slot that has a sheet, while nothing else is being dragged, registers this selector.
 * A second click or the cancel input unregisters it. Every change of the reference updates the
 * dragging flag, and the cancel input stays subscribed only while this selector is the one
 * registered. Setting up a new instance or disabling the element releases a drag this selector
 * holds.
 */
using System;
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
using Rentetor.Tools.Inputs;
using Rentetor.Tools.References;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using UnityEngine.InputSystem;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class InventoryWeaponDragSelector : WeaponDataUiElement
    {
        [SerializeField]
        private LButton _button = null;
        [SerializeField]
        private InventoryWeaponDragSelectorReference _reference = null;
        [SerializeField]
        private BoolTarget _canDrag = null;
        [SerializeField]
        private BoolTarget _isDragging = null;
        [SerializeField]
        private InputActionValueRef _cancelInput = null;

        private Action _onChangeCallback    = null;
        private Action _onClickCallback     = null;
        private Action<InputAction> _onPerformCancelCallback = null;
        private bool _controlButton = false;
        /// <summary>
        /// Last observed dragging state. The cancel input is registered or unregistered only when
        /// this value flips, never twice in a row.
        /// </summary>
        private bool _isDraggingThis = false;

        /// <summary>
        /// Read by drop targets through the shared reference to learn which slot is being dragged.
        /// </summary>
        internal WeaponDataContext WeaponDataContext => this.Current;

        private Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = () => this.OnChange());

        private Action OnClickCallback => _onClickCallback ?? (_onClickCallback = () => this.OnClick());

        private Action<InputAction> OnPerformCancelCallback => _onPerformCancelCallback ?? (_onPerformCancelCallback = OnPerformCancel);

        protected override void SetUp(WeaponDataContext instance)
        {
            // Setting up a new instance while this selector is registered ends the drag first.
            if (this.IsDragging())
            {
                _reference.RegisterObject(this, false); // cause of cancel drag animation.
            }

            // An inactive element can neither drag nor listen to its button.
            if (!this.isActiveAndEnabled)
            {
                this.RegisterButton(false);

                _canDrag.SafeSetValue(false);

                return;
            }

            bool canDrag = this.CanDrag(instance);
            this.RegisterButton(canDrag);

            _canDrag.SafeSetValue(canDrag);
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            // Enable subscribes and re-runs SetUp with the current instance. Disable unsubscribes,
            // stops listening, releases its own drag and clears the can-drag flag.
            this.Register(toggle);

            if (toggle)
            {
                this.SetUp(this.Current);

                return;
            }

            this.RegisterButton(false);

            if (this.IsDragging())
            {
                _reference.RegisterObject(this, false); // cause of cancel drag animation.
            }

            _canDrag.SafeSetValue(false);
        }

        private void RegisterButton(bool toggle)
        {
            // _controlButton records whether OnClick is listened to, so the listener is never
            // added or removed twice.
            if (_controlButton == toggle)
            {
                return;
            }

            _controlButton = toggle;
            _button.Listen(this.OnClickCallback, toggle);
        }

        private bool CanDrag(WeaponDataContext instance)
        {
            // False while any selector, this one included, is in the reference, so at most one
            // drag exists at a time. It is also false for a null context or a slot with no sheet.
            return !_reference.HasValue && instance != null && instance.sheet.IsNotNull();
        }

        private bool IsDragging()
        {
            return _reference.SafeGetObject() == this;
        }

        private void Register(bool toggle)
        {
            _reference.Listen(this, this.OnChangeCallback, toggle);
        }

        private void OnChange()
        {
            // Runs for every reference change, including drags started by other selectors, which
            // turn this one's dragging flag off.
            bool isDragging = this.IsDragging();
            if (_isDraggingThis != isDragging)
            {
                _isDraggingThis = isDragging;
                _cancelInput.SafeRegisterPerform(this.OnPerformCancelCallback, isDragging);
            }

            _isDragging.SafeSetValue(isDragging);
        }

        private void OnClick()
        {
            // Clicking the dragged slot again cancels the drag. Otherwise a drag starts only if
            // CanDrag allows it.
            if (this.IsDragging())
            {
                _reference.RegisterObject(this, false);

                return;
            }

            WeaponDataContext current = this.Current;
            bool canDrag = this.CanDrag(current);
            if (!canDrag)
            {
                return;
            }

            _reference.RegisterObject(this, true);
        }

        private void OnPerformCancel(InputAction action)
        {
            // The check ignores a cancel that arrives after another selector has taken the
            // reference.
            if (this.IsDragging())
            {
                _reference.RegisterObject(this, false);

                return;
            }
        }
    }
}
