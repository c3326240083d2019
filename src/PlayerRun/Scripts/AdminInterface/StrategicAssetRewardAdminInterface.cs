/*
 * Admin panel that picks the seed for filling strategic asset entries and shows how many rewards
 * those entries hold. The seed starts as the map context's current node seed and can be replaced
 * by a roll or a typed number, or set back to the node seed by Reset. Every change goes through
 * FillRandom, which reads the reward count from the mission again before filling.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools.IMGUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class StrategicAssetRewardAdminInterface : BaseAdminInterface
    {
        #region Fields
        [SerializeField]
        private MissionSheetReference _mission = default;
        [SerializeField]
        private MissionRewardType _ammoType = default;
        [SerializeField]
        private FillStrategicAssetEntries _fillEntries = default;
        [SerializeField]
        private StrategicMapContext _mapContext = default;

        [SerializeField]
        private Values.ColorValueRef _overrideColor = default;
        [SerializeField]
        private Values.ColorValueRef _baseColor = default;

        private int? _overrideSeed = null;
        private GUILayoutOption _noExpandWidth = null;
        #endregion

        #region Properties
        private GUILayoutOption NoExpandWidth => _noExpandWidth ?? (_noExpandWidth = GUILayout.ExpandWidth(false));
        #endregion

        #region Main
        protected override void DrawTool(int windowID)
        {
            DrawRandom();
            GUILayout.Label($"Reward Count : {GetBaseRewardCount()}");
        }

        private void DrawRandom()
        {
            GUILayoutOption noExpand = NoExpandWidth;
            // Read on every GUI pass, so after Reset the panel tracks whatever node the map
            // context currently reports.
            int currentSeed = _mapContext.CurrentNodeSeed;
            bool overriding = _overrideSeed.HasValue;
            int seed = overriding ? _overrideSeed.Value : currentSeed;
            using (new GUILayout.HorizontalScope())
            {
                using (GUIColorScope scope = new GUIColorScope(_overrideColor))
                {
                    if (GUILayout.Button("Random Seed", noExpand))
                    {
                        // Unlike the level-up panel, this roll has no activity check; it always
                        // stores the override and refills.
                        _overrideSeed = seed = Random.Range(int.MinValue, int.MaxValue);
                        FillRandom(seed);
                    }
                }
                using (GUIColorScope scope = new GUIColorScope(overriding ? _overrideColor : _baseColor))
                {
                    // Only a parsed number that differs from the current seed counts as an edit,
                    // so redrawing the unchanged text never refills.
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

        protected void FillRandom(int seed)
        {
            // The count is looked up on each fill rather than cached, so the next fill picks up a
            // change of mission.
            int rewardCount = GetBaseRewardCount();
            _fillEntries.Fill(rewardCount, seed);
        }

        private int GetBaseRewardCount()
        {
            // Looks for a reward of the ammo type first through the call that takes no category,
            // then in the Trade category. The first match supplies RewardAmount; a missing mission
            // or reward gives 0.
            if (_mission.Object.IsNotNull() && (_mission.Object.TryGetRewardOfType(_ammoType, out MissionReward reward)
                || _mission.Object.TryGetRewardOfType(_ammoType, out reward, EMissionRewardCategory.Trade)))
            {
                return reward.RewardAmount;
            }
            return 0;
        }
        #endregion
    }
}
