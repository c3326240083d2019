/*
 * Points a link trigger at the current reward's weapon for the owner character, using as the link
 * the unique id of a pooled weapon context built from the reward's sheet and the owner. While a
 * reward is set it listens to owner changes and rebuilds the link. With no reward it clears the
 * link and stops listening.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI.Popups;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    [AddComponentMenu("MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalWeaponRewardPopupTrigger))]
    internal class ArsenalWeaponRewardPopupTrigger : ArsenalWeaponRewardUiElement
    {
        [SerializeField] LinkTrigger _trigger = default;
        [SerializeField] CharacterReference _owner = default;

        Action _onOwnerChangeCallback;

        Action OnOwnerChangeCallback => _onOwnerChangeCallback ?? (_onOwnerChangeCallback = () => { OnOwnerChange(); });

        protected override void SetUp(ArsenalWeaponReward instance)
        {
            if (instance == null)
            {
                _trigger.SetLink(null);
                Register(false);
                return;
            }
            Register(true);

            // The context is borrowed only to get its id and goes back to the pool right after.
            WeaponDataContext context = StaticPooler<WeaponDataContext>.Get();
            context.sheet = instance.Sheet;
            context.owner = _owner.Object;
            context.weaponData = null;
            _trigger.SetLink(context.UniqueId);
            StaticPooler<WeaponDataContext>.Free(context);
        }

        void Register(bool toggle)
        {
            _owner.Register(this, OnOwnerChangeCallback, toggle);
        }

        void OnOwnerChange()
        {
            SetUp(Current);
        }

    }
}
