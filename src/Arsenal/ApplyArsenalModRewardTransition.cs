/*
 * Applies the selected weapon-mod reward to the party save data when the transition runs, reading
 * it from a shared reward reference and clearing that reference afterwards. A missing reward pays
 * out the refuse coins instead. The mod computer decides whether the new mod replaces an existing
 * mod in the weapon's slot or is simply added to it.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools.FSM;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    internal class ApplyArsenalModRewardTransition : TransitionView
    {
        [SerializeField] private Purse _purse;
        [SerializeField] private PartySaveData _playerParty;
        [SerializeField] private WeaponModComputer _computer;
        [SerializeField] private ArsenalModRewardReference _reward;
        [SerializeField] private IntValue _refuseCoins;

        protected override IEnumerator GetRun()
        {
            var reward = _reward.SafeGetObject();
            if (reward == null)
            {
                _purse.AddCoins(_refuseCoins);
                yield break;
            }

            var weaponMod = reward.WeaponMod;
            var owner = reward.Owner;

            var slot = reward.BaseWeaponData?.slotId;

            // Only mods on equipped weapons are handled here; with no owner or no slot id the run
            // stops and the reward reference stays set.
            if (owner.IsNull() || slot.IsNullOrEmpty())
            {
                Debug.LogError("ApplyArsenalModRewardTransition NotImplemented : You try to apply a mod on an inventory weapon.", this);
                yield break;
            }

            if (_computer.TryGetSlotToReplaceBy(reward.BaseWeaponData, weaponMod, out var replacement))
            {
                _playerParty.ReplaceWeaponMod(owner, slot, replacement, weaponMod);
            }
            else
            {
                _playerParty.AddWeaponMod(owner, slot, weaponMod);
            }

            ClearReferences();
        }

        private void ClearReferences()
        {
            _reward.SafeSetObject(null);
        }
    }
}
