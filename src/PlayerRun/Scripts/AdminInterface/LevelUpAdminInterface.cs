/*
 * Draws an admin panel that picks the seed used to fill the level-up entries, and lets a bound
 * input action roll a new one. Each GUI pass shows either the random asset's seed or a stored
 * override. The Random Seed button, the text field, Reload and Reset all end in FillRandom, which
 * passes the seed to the entry filler. The override stays in _overrideSeed until Reset clears it.
 */
using Rentetor.Tools;
using Rentetor.Tools.IMGUI;
using Rentetor.Tools.Inputs;
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class LevelUpAdminInterface : BaseAdminInterface
	{
        #region Fields
        [SerializeField]
        private FillLevelUpEntries _fillLevelUpEntries = default;
        [SerializeField]
        private RandomThreadAsset _random = default;
        [SerializeField]
        private Values.ColorValueRef _overrideColor = default;
        [SerializeField]
        private Values.ColorValueRef _baseColor = default;
        [SerializeField]
        private InputActionValueRef _randomSeedAction = default;

        /// <summary>
        /// Seed chosen by hand or by a roll; null means the panel follows the random asset's seed.
        /// </summary>
        private int? _overrideSeed = null;
        private GUILayoutOption _noExpandWidth = null;
        private Action<InputAction> _onPerformRandomSeedCallback = null;
        #endregion

        #region Properties
        private GUILayoutOption NoExpandWidth => _noExpandWidth ?? (_noExpandWidth = GUILayout.ExpandWidth(false));

        /// <summary>
        /// Cached so that Register passes the same delegate instance when it adds and removes the
        /// listener, without allocating a new delegate on each call.
        /// </summary>
        private Action<InputAction> OnPerformRandomSeedCallback => _onPerformRandomSeedCallback ?? (_onPerformRandomSeedCallback = OnPerformRandomSeed);
        #endregion

        #region Initializers
        protected override void Register(bool toggle)
        {
            base.Register(toggle);
            _randomSeedAction.SafeRegisterPerform(OnPerformRandomSeedCallback, toggle);
        }
        #endregion

        #region Main
        protected override void DrawTool(int windowID)
        {
            DrawRandom();
        }

        private void DrawRandom()
        {
            GUILayoutOption noExpand = NoExpandWidth;
            int currentSeed = _random.GetRandomSeedPreviousWithPreviousState();
            bool overriding = _overrideSeed.HasValue;
            int seed = overriding ? _overrideSeed.Value : currentSeed;
            using (new GUILayout.HorizontalScope())
            {
                using (GUIColorScope scope = new GUIColorScope(_overrideColor))
                {
                    if (GUILayout.Button("Random Seed", noExpand))
                    {
                        // Updating the local seed lets the text field and Reload drawn below in
                        // this same pass use the rolled value.
                        if (CallRandomSeed(out int newSeed)) seed = newSeed;
                    }
                }
                // The field and Reload use the override color while an override is in force, and
                // the base color otherwise.
                using (GUIColorScope scope = new GUIColorScope(overriding ? _overrideColor : _baseColor))
                {
                    // Only a parsed number that differs from the shown seed counts as an edit.
                    // Text that doesn't parse, such as an empty field, changes nothing.
                    if (int.TryParse(GUILayout.TextField(seed.ToString()), out int value) && value != seed)
                    {
                        _overrideSeed = seed = value;
                        FillRandom(seed);
                    }
                    if (GUILayout.Button("Reload", noExpand))
                    {
                        FillRandom(seed);
                    }
                }
                using (GUIColorScope scope = new GUIColorScope(_baseColor))
                {
                    if (GUILayout.Button("Reset", noExpand))
                    {
                        _overrideSeed = null;
                        seed = currentSeed;
                        FillRandom(seed);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false with 0 while Active is false. Otherwise it stores the rolled seed as the
        /// override and refills at once, for both the button and the input action.
        /// </summary>
        private bool CallRandomSeed(out int newSeed)
        {
            if (!Active)
            {
                newSeed = 0;
                return false;
            }
            // The int overload of Random.Range excludes its upper bound, so int.MaxValue itself
            // never comes up.
            newSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            _overrideSeed = newSeed;
            FillRandom(newSeed);
            return true;
        }

        protected void FillRandom(int seed)
        {
            _fillLevelUpEntries.Fill(seed);
        }

        private void OnPerformRandomSeed(InputAction inputAction) => CallRandomSeed(out int _);
        #endregion
    }
}
