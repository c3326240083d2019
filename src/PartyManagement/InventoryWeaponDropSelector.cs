/*
 * Turns a weapon slot UI element into a drop target for a drag started by another slot. Each
 * change of the shared drag reference re-applies the current instance. Setup then asks the factory
 * whether the dragged slot can swap into this one. It writes the answer to a bool target and
 * listens to the button only while a drop is allowed. A click takes the dragged selector out of
 * the shared reference and asks the factory to swap the two slots.
 */
using System;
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
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class InventoryWeaponDropSelector : WeaponDataUiElement
    {
        [SerializeField]
        private InventoryWeaponFactory _factory = null;
        [SerializeField]
        private LButton _button = null;
        [SerializeField]
        private InventoryWeaponDragSelectorReference _reference = null;
        [SerializeField]
        private BoolTarget _canDrop = null;

        /// <summary>
        /// Both delegates are built once and cached, so registering and unregistering always pass
        /// the same instance.
        /// </summary>
        private Action _onChangeCallback    = null;
        private Action _onClickCallback     = null;
        private bool _controlButton = false;

        private Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = () => this.OnChange());

        private Action OnClickCallback => _onClickCallback ?? (_onClickCallback = () => this.OnClick());

        protected override void SetUp(WeaponDataContext instance)
        {
            // When nothing is being dragged, the source is null and the factory decides whether
            // that still counts as droppable.
            InventoryWeaponDragSelector selector = _reference.SafeGetObject();

            WeaponDataContext from = selector.IsNotNull() ? selector.WeaponDataContext : null;

            bool canDrop = this.CanDrop(from, instance);

            _canDrop.SafeSetValue(canDrop);

            // The same result drives the bool target and the button listener, so the visual state
            // and clickability stay in step.
            this.RegisterButton(canDrop);
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            // On enable it subscribes to the drag reference and re-applies the current instance.
            // On disable it unsubscribes and stops listening to the button.
            this.Register(toggle);

            if (toggle)
            {
                this.SetInstance(this.Current);

                return;
            }

            this.RegisterButton(false);
        }

        private bool CanDrop(WeaponDataContext from, WeaponDataContext to)
        {
            return _factory.CanSwapSlot(from, to);
        }

        private void SwapSlot(WeaponDataContext from, WeaponDataContext to)
        {
            _factory.SwapSlot(from, to);
        }

        private void RegisterButton(bool toggle)
        {
            // _controlButton records whether OnClick is listened to, so repeated calls with the
            // same value are ignored and the listener is never added twice.
            if (_controlButton == toggle)
            {
                return;
            }

            _controlButton = toggle;
            _button.Listen(this.OnClickCallback, toggle);

            if (!toggle)
            {
                _button.SafeSetInteractable(true); // for cancel of canceled drag
            }
        }

        private void Register(bool toggle)
        {
            _reference.Listen(this, this.OnChangeCallback, toggle);
        }

        private void OnChange()
        {
            this.SetInstance(this.Current);
        }

        private void OnClick()
        {
            WeaponDataContext to = this.Current;

            // The selector is taken with SafePopObject here, unlike SetUp, which only uses
            // SafeGetObject.
            InventoryWeaponDragSelector selector = _reference.SafePopObject();

            WeaponDataContext from = selector.IsNotNull() ? selector.WeaponDataContext : null;
            this.SwapSlot(from, to);
        }
    }
}
