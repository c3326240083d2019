/*
 * Lists the starting weapons of a character sheet, with one pooled view per weapon. SetUp frees
 * the previous views and checks that the sheet has a starting configuration. It then fills a
 * temporary pooled list of weapon sheets using the party's saved starting kit index, and builds a
 * pooled context for each weapon with its starting ammo. Contexts stay in Datas while views show
 * them and go back to the pool on the next SetUp that reaches the clear, or on destroy.
 */
using System;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
  [AddComponentMenu("MetalSlug/Team Selection/UI/CharacterStartWeaponsListView")]
  internal class CharacterStartWeaponsListView : Characters.UI.CharacterSheetUiElement
  {
    [SerializeField] private PartySaveData _partySaveData;
    [SerializeField] private ArsenalMod.CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory;
    [SerializeField] private Characters.CharacterStartingConfigurationsTable _startConfiguration;
    [SerializeField] private Characteristics.Characteristic _startingAmmo;
    [SerializeField] private WeaponItemViewPooler _pooler;
    private PoolableList<WeaponDataContext> _datas;

    private PoolableList<WeaponDataContext> Datas => _datas ??= PoolableList<WeaponDataContext>.Pool();

    private void OnDestroy()
    {
      if (_datas is null)
      {
        return;
      }
      _datas.FreeItemsAndList();
    }

    protected override void SetUp(Characters.CharacterSheet sheet)
    {
      _pooler.FreeAll();

      if (sheet == null) return;

      if (!_startConfiguration
        .TryGetStartingConfiguration(sheet, out Characters.CharacterStartingConfiguration _))
      {
        // Returning here skips the clear below, so contexts from an earlier sheet stay in Datas
        // until a later SetUp reaches it or the object is destroyed.
        return;
      }

      Datas.List.FreeAndClear();
      // The using block returns the temporary weapon list to its pool once all views are set up.
      using (PoolableList<Weapons.WeaponSheet> w = PoolableList<Weapons.WeaponSheet>.Pool())
      {
        _partySaveData.TryGetStartingKitIndex(sheet, out int startingKitIndex);
        _startConfiguration.FillWeapons(sheet, w.List, startingKitIndex);

        foreach (Weapons.WeaponSheet weaponSheet in w.List)
        {
          WeaponDataView view = _pooler.Get();
          WeaponDataContext context = StaticPooler<WeaponDataContext>.Get();
          context.sheet = weaponSheet;
          context.owner = sheet;
          context.weaponData = StaticPooler<PartySaveData.WeaponData>.Get();
          context.weaponData.SetSheet(weaponSheet);

          int ammo = _partySaveData.GetWeaponCharacteristicValue(
            sheet,
            weaponSheet,
            (List<string>)null,
            _startingAmmo,
            _characteristicWeaponModifiersFactory);

          context.weaponData.ammo = ammo;
          Datas.List.Add(context);
          view.SetInstance(context);
        }
      }
    }

    [Serializable]
    private class WeaponItemViewPooler : BehaviourPooler<WeaponDataView>
    {
      private WeaponItemViewPooler(int count) : base(count) { }
    }
  }
}
