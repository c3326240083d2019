/*
 * Shows in a target UI the reward of the first entry in a priority list that currently holds one,
 * falling back to this element's own reward. It listens to every listed UI and redoes the choice
 * on each of their updates and on its own setup.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    internal class ArsenalWeaponRewardPriorizer : ArsenalWeaponRewardUiElement
    {

        [SerializeField] List<ArsenalWeaponRewardUI> _prio = default;
        [SerializeField] ArsenalWeaponRewardUI _target = default;

        ArsenalWeaponRewardUI _registered;

        Action _onChangeCallback;

        Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);

        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);

            foreach (var reward in _prio)
            {
                reward.RegisterUpdateCallback(OnChangeCallback, register);
            }
        }

        protected override void SetUp(ArsenalWeaponReward reward)
        {
            UpdatePrio();
        }

        void OnChange()
        {
            UpdatePrio();
        }

        /// <summary>
        /// The first match wins: with entries [A empty, B holding X, C holding Y], the target gets
        /// X and C is never checked.
        /// </summary>
        void UpdatePrio()
        {
            for (int i = 0; i < _prio.Count; i++)
            {
                var reward = _prio[i];
                if (IsValid(reward))
                {
                    SetPrio(reward);
                    return;
                }
            }

            // No reward can be valid
            this.SetPrio(null);
        }

        bool IsValid(ArsenalWeaponRewardUI rewardUI)
        {
            return rewardUI.GetInstance() != null;
        }

        void SetPrio(ArsenalWeaponRewardUI rewardUI)
        {
            _registered = rewardUI;
            // With null, the target receives Current.
            _target.SetInstance(rewardUI.Safe()?.GetInstance() ?? Current);
        }
    }
}
