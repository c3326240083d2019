/*
 * Picks which reward a target reward UI shows. The first element of the ordered _prio list that
 * holds a reward wins, and this element's own reward is the fallback. The choice is redone on
 * SetUp and whenever any listed UI reports an update, through the callbacks registered in
 * AdditionnalRegister.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools;
using UnityEngine;
using System;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    class ArsenalModRewardPriorizer : ArsenalModRewardUiElement
    {
        [SerializeField]
        private List<ArsenalModRewardUI> _prio;
        
        [SerializeField]
        private ArsenalModRewardUI _target;

        private ArsenalModRewardUI _registered;

        private Action _onChangeCallback;
        private Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);

        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            foreach (ArsenalModRewardUI prio in _prio)
                prio.RegisterUpdateCallback(OnChangeCallback, register);
        }

        protected override void SetUp(ArsenalModReward reward)
        {
            UpdatePrio();
        }

        private void OnChange()
        {
            UpdatePrio();
        }

        private void UpdatePrio()
        {
            // Example: with _prio as [A empty, B showing X, C showing Y], the target gets X. If
            // all are empty, the target gets Current.
            for (int i = 0; i < _prio.Count; i++)
            {
                ArsenalModRewardUI prio = _prio[i];
                if(!IsValid(prio))
                    continue;

                SetPrio(prio);
                return;
            }

            SetPrio(null);
        }

        private bool IsValid(ArsenalModRewardUI rewardUI)
        {
            return rewardUI.GetInstance() != null;
        }

        private void SetPrio(ArsenalModRewardUI rewardUI)
        {
            _registered = rewardUI;
            // SetPrio(null) falls back to Current through the null-conditional chain.
            _target.SetInstance(rewardUI.Safe()?.GetInstance() ?? Current);
        }
    }
}
