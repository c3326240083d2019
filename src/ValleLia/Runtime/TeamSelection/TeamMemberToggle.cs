/*
 * Ties a character panel's button to TeamConfig.Toggle for the panel's current sheet and shows
 * whether that sheet is in the team through a bool target. Any change to the team runs SetUp
 * again, so the display follows changes made elsewhere.
 */
using System;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using UnityEngine;

namespace Rentetor.ValleLia.TeamSelection
{
    /// <summary>On a character's panel: its button adds the character to the team, or takes it out; shows whether it is in.</summary>
    internal class TeamMemberToggle : CharacterSheetUiElement
    {
        [SerializeField] private TeamConfig _team;
        [SerializeField] private LButton _toggle;
        [SerializeField] private BoolTarget _isMember;

        private Action _onToggle;
        private Action _onTeamChanged;

        /// <summary>
        /// Created once and reused, so every Listen call, whether it turns listening on or off,
        /// gets the same delegate instance.
        /// </summary>
        private Action OnToggle => _onToggle ??= () => _team.Toggle(Current);
        private Action OnTeamChanged => _onTeamChanged ??= () => SetUp(Current);

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _toggle.Listen(OnToggle, toggle);
            _team.Listen(this, OnTeamChanged, toggle);
        }

        protected override void SetUp(CharacterSheet instance)
        {
            // With no sheet, the button is disabled and membership shows as false.
            _toggle.SafeSetInteractable(instance != null);
            _isMember.SafeSetValue(instance != null && _team.Contains(instance));
        }
    }
}
