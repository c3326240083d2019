/*
 * Shows the ability unlocked by an achievement context: a bool target tells whether there is one,
 * and an ability context taken from the factory feeds the ability UI. With no UI or no ability,
 * any context held is freed and cleared.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Tables.Generic;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementContextAbilityView : AchievementContextUiElement
    {
        [SerializeField] private BoolTarget _unlockAbility = default;
        [SerializeField] private AbilityContextFactory _factory = default;
        [SerializeField] private AbilityUI _abilityUI = default;

        /// <summary>
        /// Ability context currently shown; it is freed before it is dropped whenever there is
        /// nothing to show.
        /// </summary>
        AbilityContext _context;

        protected override void SetUp(AchievementContext instance)
        {
            var ability = instance?.ability;
            bool unlock = ability.IsNotNull();
            _unlockAbility.SafeSetValue(unlock);
            if (_abilityUI.IsNull())
            {
                _context?.Free();
                _context = null;
                return;
            }

            if (!unlock)
            {
                _context?.Free();
                _context = null;
                _abilityUI.SetInstance((AbilityContext)null);
                return;
            }

            _context = _factory.Pool(ability);
            _abilityUI.SetInstance(_context);
        }
    }
}
