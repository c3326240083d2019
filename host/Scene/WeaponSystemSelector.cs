using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using Rentetor.ValleLia.Weapons;
using UnityEngine;
using Values;

namespace PlayerRun.Host
{
    /// <summary>The armory's weapon-system tabs (their prefab in the game): an entry a system of the list; pressing one picks it.</summary>
    public class WeaponSystemSelector : Selector<WeaponSystem, SelectorItem<WeaponSystem>>
    {
        [Serializable] private class ItemPooler : BehaviourPooler<SelectorItem<WeaponSystem>> { private ItemPooler(int count) : base(count) { } }

        [SerializeField] private WeaponSystemList _entries;
        [SerializeField] private WeaponSystemReference _selected;
        [SerializeField] private ItemPooler _pooler;

        protected override ListValue<WeaponSystem> DataSource => _entries;
        protected override Reference<WeaponSystem> SelectedItem => _selected;
        protected override Pooler<SelectorItem<WeaponSystem>> Pooler => _pooler;
    }
}
