/*
 * Pooled data holder that describes one achievement for list, selector and popup UI: its display
 * texts, linked character, ability, starting kit and the saved condition that unlocks it. Its
 * identity and its unlocked state both come from that condition. ResetElement restores the
 * defaults, and Dispose hands the instance back to the pool.
 */
using System;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementContext : IPoolable, ISelectable, IUpdateable, IUpdateable<System.Action>, IDisposable, IContextualizable, IUniqueId
    {
        /// <summary>
        /// -1 means no starting kit; ResetElement restores this value.
        /// </summary>
        public int startingKit { get; set; } = -1;
        public LocalizedStringHandler displayName { get; set; } = null;
        public LocalizedStringHandler description { get; set; } = null;
        public CharacterSheet character { get; set; } = null;
        public SavableDialogCondition condition { get; set; } = null;
        public Ability ability { get; set; } = null;

        public string DisplayName => displayName?.GetLocalizedString();

        public string UniqueId => condition?.UniqueId;

        /// <summary>
        /// An achievement with no condition counts as unlocked.
        /// </summary>
        public bool Unlocked => condition.IsNull() || condition.IsValid;

        public Sprite Sprite { get; }

        public void Prepare() { }

        public void ResetElement()
        {
            displayName = null;
            description = null;
            character = null;
            condition = null;
            ability = null;
            startingKit = -1;
        }

        /// <summary>
        /// Returns this instance to the static pool, so a using block releases it.
        /// </summary>
        public void Dispose()
        {
            StaticPooler.Free(this);
        }

        public void RegisterUpdateCallback(System.Action callback, bool toggle)
        {
            // Intentionally left empty
        }
    }
}
