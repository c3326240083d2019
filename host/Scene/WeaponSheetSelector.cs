using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using Rentetor.ValleLia.Weapons;
using UnityEngine;
using Values;

namespace PlayerRun.Host
{
    /// <summary>The armory's weapon tiles (their prefab in the game): an entry a weapon of the list; pressing one picks it.</summary>
    public class WeaponSheetSelector : Selector<WeaponSheet, WeaponSheetSelectorItem>
    {
        [Serializable] private class ItemPooler : BehaviourPooler<WeaponSheetSelectorItem> { private ItemPooler(int count) : base(count) { } }

        [SerializeField] private WeaponSheetList _entries;
        [SerializeField] private WeaponSheetReference _selected;
        [SerializeField] private ItemPooler _pooler;

        protected override ListValue<WeaponSheet> DataSource => _entries;
        protected override Reference<WeaponSheet> SelectedItem => _selected;
        protected override Pooler<WeaponSheetSelectorItem> Pooler => _pooler;
    }
}
