/*
 * Debug window for the medal reward fill that shows the mission's base reward count and the run's
 * completed-region count. It lets the seed be randomized, typed, reloaded or reset to the map
 * node's seed. Every seed change calls FillRandom, which drains FillMedalRewardsEntries.Fill at
 * once with Foreach rather than pacing it. The only state kept between frames is the optional
 * override seed, which wins over the node seed until Reset clears it.
 */
using System;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.IMGUI;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun {
    internal class MedalRewardAdminInterface : BaseAdminInterface {
        [SerializeField] private MissionSheetReference _mission = default;
        [SerializeField] private MissionRewardType _medalType = default;
        [SerializeField] private FillMedalRewardsEntries _fillMedal = default;
        [SerializeField] private StrategicMapContext _mapContext = default;
        [SerializeField] private FullRunData _fullRun = default;
        [SerializeField] private ColorValueRef _overrideColor = default;
        [SerializeField] private ColorValueRef _baseColor = default;
        private GUILayoutOption _noExpandWidth = default;
        /// <summary>
        /// Built on first use and cached, so every frame reuses one layout option.
        /// </summary>
        private GUILayoutOption NoExpandWidth =>
            _noExpandWidth ?? (_noExpandWidth = GUILayout.ExpandWidth(false));
        private int? _overrideSeed = null;

        protected override void DrawTool(int windowID) {
            DrawRandom();
            GUILayout.Label($"Reward Count : {GetBaseRewardCount()}");
            GUILayout.Label($"Region Completed : {GetRegionComplete()}");
        }
        private void DrawRandom() {
            GUILayoutOption noExpandWidth = NoExpandWidth;
            int defaultSeed = _mapContext.CurrentNodeSeed;
            bool hasOverride = _overrideSeed != null;
            int seed = hasOverride ? _overrideSeed.Value : defaultSeed;
            using (new GUILayout.HorizontalScope()) {
                using (new GUIColorScope(_overrideColor)) {
                    if (GUILayout.Button("Random Seed", noExpandWidth)) {
                        // Random.Range with int bounds excludes the upper bound, so int.MaxValue
                        // is never picked.
                        seed = (_overrideSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue)).Value;
                        FillRandom(seed);
                    }
                }
                using (new GUIColorScope(hasOverride ? _overrideColor : _baseColor)) {
                    // The field shows the current seed each frame. A parsed value that differs
                    // from it becomes the override and refills at once. Unparsable text changes
                    // nothing and is replaced by the seed string on the next frame.
                    if (int.TryParse(GUILayout.TextField(seed.ToString()), out int overrideSeed) && overrideSeed != seed) {
                        seed = (_overrideSeed = overrideSeed).Value;
                        FillRandom(seed);
                    }
                    if (GUILayout.Button("Reload", noExpandWidth)) {
                        FillRandom(seed);
                    }
                }
                using (new GUIColorScope(_baseColor)) {
                    if (GUILayout.Button("Reset", noExpandWidth)) {
                        _overrideSeed = null;
                        seed = defaultSeed;
                        FillRandom(seed);
                    }
                }
            }
        }
        protected void FillRandom(int seed) {
            int rewardsCount = GetBaseRewardCount();
            _fillMedal.Fill(rewardsCount, seed).Foreach();
        }
        /// <summary>
        /// Returns 0 here where the transition uses -1 when there is no medal reward; both make
        /// Fill's draw loop run zero times.
        /// </summary>
        private int GetBaseRewardCount() {
            if (_mission.Object.IsNotNull() && _mission.Object.TryGetRewardOfType(_medalType, out var reward)) {
                return reward.RewardAmount;
            }
            return 0;
        }

        private int GetRegionComplete() {
            return _fullRun.Safe()?.GetRegionCompletedCount() ?? 0;
        }
    }
}
