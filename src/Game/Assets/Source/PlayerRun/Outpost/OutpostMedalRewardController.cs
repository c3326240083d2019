/*
 * Controls the medal reward choice in the outpost. On Prepare it computes the cost from a
 * reference cost adjusted by the difficulty price table, stores it in _cost, and registers for
 * purse, choice and validate-button events. Each purse or choice change re-runs UpdateButton.
 * UpdateButton reports whether the purse covers the cost, enables validation only for an
 * affordable selected choice, and sets the owner to the choice's owner. Validate requests the next
 * state.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Difficulty;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
internal class OutpostMedalRewardController : StateController
{
    [SerializeField] private Values.IntValueRef _referenceCost;
    [SerializeField] private Values.IntValueRef _cost;
    [SerializeField] private PricesDifficultyTable _difficultyTable;
    [SerializeField] private Purse _purse;

    [SerializeField] private LButton _validateButton;
    [SerializeField] private BoolTarget _hasEnoughCoins;

    [Header("Reward")]
    [SerializeField] private MedalRewardChoiceReference _selectedReward;
    [SerializeField] private CharacterReference _owner;

    private System.Action _onChoiceChangeCallback;
    private System.Action OnChoiceChangeCallback => _onChoiceChangeCallback ?? (_onChoiceChangeCallback = OnChoiceChange);

    private System.Action _onPurseChangeCallback;
    private System.Action OnPurseChangeCallback => _onPurseChangeCallback ?? (_onPurseChangeCallback = OnPurseChange);

    /// <summary>
    /// Listeners are added here in Prepare, not in Activate, and removed in Deactivate, so these
    /// two must stay paired.
    /// </summary>
    protected override void Prepare()
    {
        base.Prepare();
        SetCost();
        UpdateButton();
        Register(true);
    }

    protected override void Activate()
    {
        UpdateButton();
    }

    protected override void CleanUp() {}

    protected override void Deactivate()
    {
        Register(false);
    }

    private void Register(bool toggle)
    {
        _purse.RegisterUpdateCallback(OnPurseChangeCallback, toggle);
        _selectedReward.Listen(this, OnChoiceChangeCallback, toggle);
        _validateButton.Listen(RequestNextStateAction, toggle);
    }

    private void SetCost()
    {
        var cost = _difficultyTable.GetModifiedPrice(_referenceCost);
        _cost.SetValue(cost);
    }

    private void UpdateButton()
    {
        var choice = _selectedReward.SafeGetObject();
        var validChoice = choice != null;
        // Equal amounts count as enough: a cost of 50 with 50 coins enables the button.
        var hasEnoughCoins = _cost <= _purse.Coins;
        _hasEnoughCoins.SafeSetValue(hasEnoughCoins);
        _validateButton.SafeSetInteractable(validChoice && hasEnoughCoins);
        // With no choice selected, the owner is set to null.
        _owner.SafeSetObject(choice?.Owner);
    }

    private void OnChoiceChange()
    {
        UpdateButton();
    }
    private void OnPurseChange()
    {
        UpdateButton();
    }
}
}
