/*
 * Draws a tester window with one button that empties the shared list of available strategic
 * assets, and one button per configured asset that appends that asset to the list.
 */
using System.Collections.Generic;
using Rentetor.Tools.IMGUI;
using Rentetor.ValleLia.TacticMap.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The tester's window on the tactic map: the strategic assets the party may use in the mission, cleared or given.</summary>
    public class TacticMapAdminInterface : BaseAdminInterface
    {
        [SerializeField] protected AbilityUsesCount _abilityUsesCount;
        [SerializeField] private SpecialActionProxyList _availableStrategicAssets;
        [Tooltip("The assets a tester may give")]
        [SerializeField] private List<SpecialActionProxy> _strategicAssets = new List<SpecialActionProxy>();

        protected override void DrawTool(int windowID)
        {
            GUILayout.Label("Strategic Assets", RentetorGUIStyles.BoldTitleCentered);
            if (GUILayout.Button("Clear Strategic Assets")) ClearStrategicAssets();
            // Null slots in the configured list are skipped, and each button is labelled with the
            // asset's UniqueId, which is its asset name.
            foreach (SpecialActionProxy asset in _strategicAssets)
            {
                if (asset != null && GUILayout.Button("+ " + asset.UniqueId)) AddStrategicAsset(asset);
            }
        }

        /// <summary>
        /// Both actions are virtual, so a subclass can override what clearing and giving do to the
        /// available list.
        /// </summary>
        protected virtual void ClearStrategicAssets() => _availableStrategicAssets.Clear();

        protected virtual void AddStrategicAsset(SpecialActionProxy strategicAsset) => _availableStrategicAssets.Add(strategicAsset);
    }
}
