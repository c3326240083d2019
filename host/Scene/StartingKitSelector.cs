using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using Rentetor.ValleLia.Characters;
using UnityEngine;
using Values;

namespace PlayerRun.Host
{
    /// <summary>A character's kit tiles (their prefab in the game): an entry a kit of the list; pressing one picks it.</summary>
    public class StartingKitSelector : Selector<StartingKit, StartingKitSelectorItem>
    {
        [Serializable] private class ItemPooler : BehaviourPooler<StartingKitSelectorItem> { private ItemPooler(int count) : base(count) { } }

        [SerializeField] private StartingKitList _entries;
        [SerializeField] private StartingKitReference _selected;
        [SerializeField] private ItemPooler _pooler;

        protected override ListValue<StartingKit> DataSource => _entries;
        protected override Reference<StartingKit> SelectedItem => _selected;
        protected override Pooler<StartingKitSelectorItem> Pooler => _pooler;
    }
}
