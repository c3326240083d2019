/*
 * Sorts the player's characters into three lists for a weapon sheet: those allowed to use it by
 * package, those not allowed, and those allowed only once they are unlocked. Two flags steer this:
 * one drops locked characters entirely, the other sends locked characters whose package use is
 * itself locked into the separate list.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using UnityEngine;
using PoolableExtensions = Rentetor.PoolExtensions;
using CharacterListUIController = Rentetor.ValleLia.Characters.UI.CharacterSelector;
using Values;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class WeaponSheetCharactersCanUseByPackageView : WeaponSheetUiElement
    {
        [SerializeField] private MacroData _macro = null;

        [SerializeField] private CharacterList _playerCharacters = null;

        [SerializeField] private CharacterListUIController _canUse = null;
        [SerializeField] private CharacterListUIController _canNotUse = null;
        [SerializeField] private CharacterListUIController _canUseLocked = null;

        [SerializeField] private BoolValueRef _onlyUnlockedCharacter = null;
        [SerializeField] private BoolValueRef _lockedCharacterLockWeapon = null;

        protected override void SetUp(WeaponSheet sheet)
        {
            CharacterListUIController canUse = _canUse.Safe();
            CharacterListUIController cannotUse = _canNotUse.Safe();
            CharacterListUIController canUseLocked = _canUseLocked.Safe();

            // A null sheet clears all three lists and stops.
            if (sheet == null)
            {
                canUse?.OverrideItems(null);
                cannotUse?.OverrideItems(null);
                canUseLocked?.OverrideItems(null);
                return;
            }

            // The pooled lists live only in this block, so the controllers are fed inside it.
            using (PoolableExtensions.Pool(_playerCharacters.GetValue ,out var playerCharacters))
            using (PoolableList<CharacterSheet>.Pool(out var canUseList))
            using (PoolableList<CharacterSheet>.Pool(out var cannotUseList))
            using (PoolableList<CharacterSheet>.Pool(out var canUseLockedList))
            {
                foreach (CharacterSheet character in playerCharacters)
                {
                    bool isUnlockedCharacter = _macro.GetIsUnlockedCharacter(character.UniqueId);

                    // With the only-unlocked flag set, locked characters appear in no list at all.
                    if (_onlyUnlockedCharacter && !isUnlockedCharacter)
                        continue;

                    if (_macro.GetCanUseWeaponByPackage(character, sheet, out bool isLocked))
                    {
                        // Example: a locked character, usable with isLocked true and the lock flag
                        // set, goes to the locked list; with the flag off it goes to the usable
                        // list.
                        if (isLocked && !isUnlockedCharacter && _lockedCharacterLockWeapon)
                        {
                            canUseLockedList.Add(character);
                            continue;
                        }

                        canUseList.Add(character);
                    }
                    else
                        cannotUseList.Add(character);
                }

                // Each controller may be unassigned; those are skipped.
                canUse?.OverrideItems(canUseList);
                cannotUse?.OverrideItems(cannotUseList);
                canUseLocked?.OverrideItems(canUseLockedList);
            }
        }
    }
}
