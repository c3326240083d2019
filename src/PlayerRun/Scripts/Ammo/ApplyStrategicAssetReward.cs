/*
 * A transition step that applies a chosen strategic asset to the party. If the replaced-asset
 * context holds an asset, it is replaced with the chosen one; otherwise a chosen asset, if any, is
 * added. The candidate list and both references are then reset whatever the outcome, so the next
 * reward starts from an empty state.
 */
using System.Collections;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.UI;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Ammo 
{
	internal class ApplyStrategicAssetReward : TransitionView 
	{
		[SerializeField] private PartySaveData _playerParty;
		[SerializeField] private SpecialActionProxyReference _selectedStragegicAsset;
		[SerializeField] private SpecialActionUiContextReference _replacedStragegicAsset;
		[SerializeField] private SpecialActionProxyList _candidateStrategicAssets; // HACK reset at the end of this transition
		
		protected override IEnumerator GetRun() 
		{
			var context = _replacedStragegicAsset.SafeGetObject();
			var saChoiceProxy = _selectedStragegicAsset.SafeGetObject();
			var saProxy = context?.SA;
			if (saProxy.IsNotNull())
			{
				_playerParty.ReplaceStrategicAsset(saProxy, saChoiceProxy);
			}
			else if (saChoiceProxy.IsNotNull())
			{
				_playerParty.AddStrategicAsset(saChoiceProxy);
			}
			
			_candidateStrategicAssets.Clear();
			_selectedStragegicAsset.Reset();
			_replacedStragegicAsset.Reset();
			
			yield break;
		}
	}
}
