/*
 * Flow post-processor that saves run progress once a tactic map flow ends. PostProcess hands back
 * the PerformSave coroutine. That coroutine first writes each non-assist party member's weapons,
 * mods and ammo into the party save data, then saves the tactic map context, and finally writes
 * the player save only when one exists and has a run.
 */
#region Usings

using System.Collections;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;

#endregion

namespace Rentetor.ValleLia.PlayerRun
{
	[CreateAssetMenu(
		fileName = "SaveDataFlowPostProcessor",
		menuName = "ValleLia/PlayerRun/TacticMap/SaveDataFlowPostProcessor"
	)]
	public class SaveDataFlowPostProcessor : FlowPostProcessor
	{
		[SerializeField] private PlayerSave _save;
		[SerializeField] private TacticMapContext _context;
		[SerializeField] private PartySaveData _saveData;
		[SerializeField] private TacticMapFlowManager _flow;
		[SerializeField] private CharacterParty _playerParty;

		public void SetPlayerData()
		{
			// All per-weapon writes happen inside one update lock, so the save data sees a single
			// batched change instead of one per setter call.
			using (_saveData.LockUpdate())
			{
				foreach (CharacterInstance player in _playerParty.AllInstances)
				{
					// Assist units are skipped, so their loadouts never reach the player's party
					// save.
					if (_flow.IsAssist(player) == false)
					{
						SaveWeaponsAmmo(player);
					}
				}
			}
		}

		#region FlowPostProcessor implementation

		protected override bool PostProcess(out IEnumerator postProcess)
		{
			postProcess = PerformSave();
			// Returning true signals that a post-process coroutine is supplied; the saving itself
			// only happens when the caller runs the enumerator.
			return true;
		}

		#endregion

		private IEnumerator PerformSave()
		{
			// Party data is written before the context and player save, so the saves below include
			// the current ammo and mods.
			SetPlayerData();
			_context.Save();
			// With no save asset, or no active run, only the in-memory data is updated.
			if (_save.IsNotNull() && _save.HasRun)
			{
				yield return _save.Save();
			}
		}

		private void SaveWeaponsAmmo(CharacterInstance unit)
		{
			using (unit.PoolWeapons(EWeaponInstanceFilter.All, out var weapons))
			{
				foreach (WeaponInstance weapon in weapons)
				{
					// Weapons flagged as added are left out, so only the unit's slot weapons are
					// recorded.
					if (!weapon.WasAdded)
					{
						_saveData.SetWeapon(unit.Sheet, weapon.Sheet, weapon.SlotId);
						// The mod list is borrowed from a pool and returned at the end of the
						// using block, so SetWeaponMods must not keep a reference to it.
						using (PoolableList<WeaponModSheet>.Pool(out var mods))
						{
							weapon.TryFillMods(mods);
							_saveData.SetWeaponMods(unit.Sheet, weapon.SlotId, mods);
						}

						_saveData.SetAmmo(unit.Sheet, weapon.SlotId, weapon.CurrentAmmo);
					}
				}
			}
		}
	}
}
