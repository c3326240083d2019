/*
 * Keeps the shared achievement reference in step with a hovered link: when the link string
 * changes, it resolves the string to an ability, finds that ability's unlock condition and
 * publishes a fresh context for it. An ability without a condition, or whose condition is already
 * valid, clears the reference.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using System;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class SetAchievementContextFromHoverLink : MonoBehaviour
    {
        [SerializeField] private StringValue _linkValue = default;
        [SerializeField] private DisplayAchievement _display = default;
        [SerializeField] private AchievementContextReference _achievementReference = default;
        [SerializeField] private AbilityUnlockConditionsTable _abilityConditions = default;
        [SerializeField] private AbilitiesTable _abilityTable = default;
        [SerializeField] private CharacterReference _characterReference = default;

        private Action _onLinkChangedAction;
        /// <summary>
        /// Created once and reused, so Awake and OnDestroy pass the same delegate object.
        /// </summary>
        private Action OnLinkChangedAction => _onLinkChangedAction ?? (_onLinkChangedAction = OnLinkChanged);

        private void Awake()
        {
            Register(true);
        }

        private void OnDestroy()
        {
            Register(false);
        }

        /// <summary>
        /// Starts listening in Awake and stops in OnDestroy, so the handler runs only while this
        /// object exists.
        /// </summary>
        private void Register(bool toggle)
        {
            _linkValue.Listen(this, OnLinkChangedAction, toggle);
        }

        private void OnLinkChanged()
        {
            if (_achievementReference.IsNull())
            {
                return;
            }

            var ability = _abilityTable.GetAbilityImmediate(_linkValue.SafeGetValue());
            if (ability.IsNull() || !_abilityConditions.TryGetValue(ability, out var condition) || condition.IsValid)
            {
                _achievementReference.Reset();
                return;
            }

            // The previous context is freed before a new one is built, and the reference is reset
            // first so it never points at a freed context.
            var precContext = _achievementReference.Object;
            _achievementReference.Reset();
            StaticPooler.Free<AchievementContext>(precContext);

            if (!_display.TryGetContext(condition, out var achievement))
            {
                return;
            }
            _achievementReference.SetObject(achievement);
        }
    }
}
