/*
 * Sets two flags for a region sheet: whether its boss was visited and whether it was defeated.
 * Both come from macro counters keyed by the current campaign's id and the region's position in
 * that campaign's region list. Both flags fall back to false when the region, the campaign or that
 * position is missing, and updates from either source refresh the current region.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    public class RegionSheetIsCompletedView : RegionSheetUiElement
    {
        [SerializeField] private MacroData _macro = default;
        [SerializeField] private CampaignSheetUI _campaign = default;
        [SerializeField] private BoolTarget _isVisited = default;
        [SerializeField] private BoolTarget _isDefeated = default;

        private Action _onMacroChangeCallback;
        private Action OnMacroChangeCallback => _onMacroChangeCallback ??= () => OnMacroChange();

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            // The same cached delegate is registered on both sources, so an update from either one
            // re-runs SetUp for the current region.
            _macro.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
            _campaign.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
        }

        protected override void SetUp(RegionSheet instance)
        {
            var campaign = _campaign.GetInstance();
            if (instance.IsNull() || campaign.IsNull())
            {
                _isVisited.SafeSetValue(false);
                _isDefeated.SafeSetValue(false);
                return;
            }

            using (PoolableList<RegionSheet>.Pool(out List<RegionSheet> sheets))
            {
                campaign.FillRegions(sheets);
                // The position in the list that FillRegions builds is the counter key. For
                // example, the third region uses index 2, and a region outside this campaign gets
                // -1, which clears both flags.
                int index = sheets.IndexOf(instance);
                if (index < 0)
                {
                    _isVisited.SafeSetValue(false);
                    _isDefeated.SafeSetValue(false);
                    return;
                }

                int visited = _macro.GetCampaignRegionVisitedBoss(campaign.UniqueId, index);
                int defeated = _macro.GetCampaignRegionKillBoss(campaign.UniqueId, index);
                _isVisited.SafeSetValue(visited > 0);
                _isDefeated.SafeSetValue(defeated > 0);
            }
        }

        private void OnMacroChange()
        {
            SetInstance(Current);
        }
    }
}
