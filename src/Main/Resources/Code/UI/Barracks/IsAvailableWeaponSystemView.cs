/*
 * Sets availability flags for a weapon system against the character held by a character sheet UI.
 * Common and starting come straight from the mastery table. Masterable repeats the usage check
 * with every ability in the character's ability tree, and mastered repeats it with the abilities
 * the party save data holds for that character. SetUp reruns when the character UI or the party
 * data reports an update.
 */
using System;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
internal class IsAvailableWeaponSystemView : WeaponSystemUiElement
{
[SerializeField]
private WeaponMasteryTable _mastery;

[SerializeField]
private CharacterAbilityTreesTable _abilityTreeTable;

[SerializeField]
private CharacterSheetUI _character;

[Header("Character Information")]
[SerializeField]
private BoolTarget _isCommon;

[SerializeField]
private BoolTarget _isStarting;

[SerializeField]
private BoolTarget _isMasterable;

[SerializeField]
private BoolTarget _isUnavailable;

[SerializeField]
private PartySaveData _playerParty;

[SerializeField]
private AbilitiesTable _abilitiesTable;

[SerializeField]
private BoolTarget _isMastered;

private Action _onCharacterChangeCallback;

/// <summary>
/// Cached once so both registrations and unregistrations use the same delegate instance.
/// </summary>
private Action OnCharacterChangeCallback =>
    _onCharacterChangeCallback ??= 
    () => OnCharacterChange();

protected override void SetUp(WeaponSystem system)
{
// A missing weapon, like a missing character below, gives all flags false and unavailable true.
if (system.IsNull())
{
    _isCommon.SafeSetValue(false);
    _isStarting.SafeSetValue(false);
    _isMasterable.SafeSetValue(false);
    _isMastered.SafeSetValue(false);
    _isUnavailable.SafeSetValue(true);
    return;
}

var character = _character.GetInstance();
if (character.IsNull())
{
    _isCommon.SafeSetValue(false);
    _isStarting.SafeSetValue(false);
    _isMasterable.SafeSetValue(false);
    _isMastered.SafeSetValue(false);
    _isUnavailable.SafeSetValue(true);
    return;
}

bool common = _mastery.IsCommonWeapon(system);
_isCommon.SafeSetValue(common);

// Passing null abilities asks whether the character can use the system with no abilities, and that
// answer is what counts as starting.
var isStarting = _mastery.CanUse(system, character, null);
_isStarting.SafeSetValue(isStarting);

// Without an ability tree nothing can be unlocked, so unavailable is simply the inverse of
// starting.
if (!_abilityTreeTable.TryGetAbilityTree(character, out var tree))
{
    _isMasterable.SafeSetValue(false);
    _isMastered.SafeSetValue(false);
    _isUnavailable.SafeSetValue(!isStarting);
    return;
}

using (PoolableList<Ability>.Pool(out var abilities))
{
    tree.FillAllAbilities(abilities);

    // A starting weapon counts as masterable. Otherwise the whole tree decides, for example a
    // non-starting weapon whose needed ability is in the tree gives masterable true and
    // unavailable false.
    bool canPurchase = isStarting || 
    _mastery.CanUse(system, character, abilities);

    _isMasterable.SafeSetValue(canPurchase);
    _isUnavailable.SafeSetValue(!isStarting && !canPurchase);

    // Mastered is only evaluated when the weapon is masterable and party data is assigned.
    if (!canPurchase || _playerParty.IsNull())
    {
        _isMastered.SafeSetValue(false);
        return;
    }

    // The pooled list is reused: it is cleared and refilled with the party's owned abilities, so
    // this check counts only what the character has, not the whole tree.
    abilities.Clear();
    _playerParty.FillAbilities(character, _abilitiesTable, abilities);

    bool isMastered = isStarting || 
    _mastery.CanUse(system, character, abilities);
    _isMastered.SafeSetValue(isMastered);
}
}

protected override void AdditionnalRegister(bool toggle)
{
base.AdditionnalRegister(toggle);
_character.RegisterUpdateCallback(OnCharacterChangeCallback, toggle);

// The character UI is always registered, while party data only when it is assigned.
if (_playerParty.IsNull())
{
    return;
}

_playerParty.RegisterUpdateCallback(OnCharacterChangeCallback, toggle);
}

private void OnCharacterChange() { SetUp(Current); }
}
}
