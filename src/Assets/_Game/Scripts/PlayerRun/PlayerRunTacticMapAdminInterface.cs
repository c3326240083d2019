/*
 * Extends the tactic map admin tools so that clearing or adding a strategic asset is also written
 * to the party save. Each change rebuilds the full asset list, then SetStrategicAssets clears the
 * save and the ability use counts before writing that list back.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class PlayerRunTacticMapAdminInterface : TacticMapAdminInterface
    {
        [SerializeField] private SpecialActionProxyList _selectableStrategicAssets;
        [SerializeField] private PartySaveData          _save;

        protected override void ClearStrategicAssets()
        {
            base.ClearStrategicAssets();
            // An empty pooled list is written, which leaves the save holding no assets.
            using var lockedList = PoolableList<SpecialActionProxy>.Pool(out var assets);
            SetStrategicAssets(assets);
        }

        protected override void AddStrategicAsset(SpecialActionProxy strategicAsset)
        {
            base.AddStrategicAsset(strategicAsset);
            using var unlockedList = _selectableStrategicAssets.GetValue.Pool(out var assets);
            // Starts from the selectable assets and adds the new one, skipping null and
            // duplicates.
            assets.AddNotNullNoDuplicate(strategicAsset);
            SetStrategicAssets(assets);
        }

        private void SetStrategicAssets(List<SpecialActionProxy> assets)
        {
            // Both stores are cleared before ForceAddStrategicAssets, so the save ends up with
            // exactly this list.
            _save.ClearStrategicAssets();
            _abilityUsesCount.ClearStrategicAssets();
            _save.ForceAddStrategicAssets(assets);
        }
    }
}
