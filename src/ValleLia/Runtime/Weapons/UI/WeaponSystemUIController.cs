using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Weapons.UI
{
    /// <summary>A list of weapon systems (those a character can use...): one entry each; picking one sets the selected system.</summary>
    public class WeaponSystemUIController : Selector<WeaponSystem, SelectorItem<WeaponSystem>>
    {
        [SerializeField] private WeaponSystemList _entries;
        [SerializeField] private WeaponSystemReference _selected;
        [SerializeField] private ItemPooler _pooler;

        protected override ListValue<WeaponSystem> DataSource => _entries;
        protected override Reference<WeaponSystem> SelectedItem => _selected;
        protected override Pooler<SelectorItem<WeaponSystem>> Pooler => _pooler;

        [Serializable]
        private class ItemPooler : BehaviourPooler<SelectorItem<WeaponSystem>>
        {
            private ItemPooler(int count) : base(count) { }
        }
    }
}
