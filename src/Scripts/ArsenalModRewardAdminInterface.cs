/*
 * Admin tool window for testers that re-rolls the arsenal mod rewards of the current mission from
 * a chosen or random seed. The seed shown defaults to the strategic map's current node seed. A
 * random roll, a typed value or the random seed input action sets an override, and Reset drops it.
 * Every roll goes through FillRandom, which asks _fillMod for as many entries as the mission's
 * reward of _arsenalModType grants and then walks the returned sequence with Foreach.
 */
using System;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.Inputs;
using Rentetor.Tools.IMGUI;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ArsenalModRewardAdminInterface : BaseAdminInterface
    {
        [SerializeField] private MissionSheetReference _mission         = default;
        [SerializeField] private MissionRewardType     _arsenalModType  = default;
        [SerializeField] private FillArsenalModEntries _fillMod         = default;
        [SerializeField] private StrategicMapContext   _mapContext      = default;
        [SerializeField] private Values.ColorValueRef  _overrideColor   = default;
        [SerializeField] private Values.ColorValueRef  _baseColor       = default;
        [SerializeField] private InputActionValueRef   _randomSeedAction = default;

        /// <summary>
        /// Null means no override, so the field shows the map's current node seed.
        /// </summary>
        private int? _overrideSeed;
        private GUILayoutOption _noExpandWidth;
        private Action<InputAction> _onPerformRandomSeedCallback;

        private GUILayoutOption         NoExpandWidth              => _noExpandWidth               ??= GUILayout.ExpandWidth(false);
        private Action<InputAction>     OnPerformRandomSeedCallback=> _onPerformRandomSeedCallback ??= OnPerformRandomSeed;

        protected override void Register(bool toggle)
        {
            base.Register(toggle);
            // The input action runs the same CallRandomSeed path as the Random Seed button.
            InputSystemExtensions.SafeRegisterPerform(_randomSeedAction, OnPerformRandomSeedCallback, toggle);
        }

        protected override void DrawTool(int windowID)
        {
            DrawRandom();
            GUILayout.Label($"Reward Count : {GetBaseRewardCount()}");
        }

        private void DrawRandom()
        {
            GUILayoutOption noExpand = NoExpandWidth;
            int currentSeed  = _mapContext.CurrentNodeSeed;
            bool isOveridden = _overrideSeed.HasValue;
            // For example, with node seed 42 and no override the field shows 42. After typing 7 it
            // shows 7 until Reset.
            int useSeed      = isOveridden ? _overrideSeed.Value : currentSeed;

            using (new GUILayout.HorizontalScope())
            {
                using (new GUIColorScope(_overrideColor))
                    if (GUILayout.Button("Random Seed", noExpand) && CallRandomSeed(out int randomSeed))
                    {
                        useSeed = randomSeed;
                    }

                using (new GUIColorScope(isOveridden ? _overrideColor : _baseColor))
                {
                    // TextField returns the edited text each frame. Only a value that parses and
                    // differs from the shown seed sets the override and refills, so invalid text
                    // such as "12a" or an unchanged number does nothing.
                    if (int.TryParse(GUILayout.TextField(useSeed.ToString()), out int inputSeed) && inputSeed != useSeed)
                    {
                        _overrideSeed = useSeed = inputSeed;
                        FillRandom(useSeed);
                    }

                    // Reload refills with the seed currently shown, whether it is the override or
                    // the node seed.
                    if(GUILayout.Button("Reload", noExpand))
                        FillRandom(useSeed);
                }

                using (new GUIColorScope(_baseColor))
                    if(GUILayout.Button("Reset", noExpand))
                    {
                        _overrideSeed   = null;
                        useSeed         = currentSeed;
                        FillRandom(useSeed);
                    }
            }
        }

        private bool CallRandomSeed(out int newSeed)
        {
            // While Active is false this returns false with a zero seed, so neither the button nor
            // the input action fills anything.
            if (!Active)
            {
                newSeed = 0;
                return false;
            }

            // Unity's integer Range excludes its maximum, so int.MaxValue itself is never rolled.
            newSeed         = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            _overrideSeed   = newSeed;
            FillRandom(newSeed);

            return true;
        }

        protected void FillRandom(int seed)
        {
            int rewardCount = GetBaseRewardCount();

            _fillMod
                .Fill(rewardCount, seed)
                .Foreach();
        }

        /// <summary>
        /// Returns zero when no mission is set or the mission has no reward of _arsenalModType, and
        /// the fill is then asked for zero entries.
        /// </summary>
        private int GetBaseRewardCount() => 
            _mission.Object.IsNotNull() 
            && _mission.Object.TryGetRewardOfType(_arsenalModType, out MissionReward rewardOut)
                ? rewardOut.RewardAmount
                : 0;

        private void OnPerformRandomSeed(InputAction inputAction) => CallRandomSeed(out _);
    }
}
