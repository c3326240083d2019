/*
 * Binds the generic selector to profile entries. Items are drawn from the _entries list value, and
 * the chosen entry is written to the _selected reference. Item and separator instances come from
 * two separate poolers.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;
using UnityEngine.Serialization;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  internal class ProfileSelector : Selector<ProfileEntry, ProfileSelectorItem>
  {
    #region Serialized

    [SerializeField] private ProfileReference _selected;
    [SerializeField] private ProfileListValue _entries;
    [SerializeField] private SelectorItemPooler _pooler;
    [SerializeField] private TransformPooler _separatorPooler;
    
    #endregion
    
    protected override Values.ListValue<ProfileEntry> DataSource => _entries;
    protected override Reference<ProfileEntry> SelectedItem => _selected;
    protected override Pooler<ProfileSelectorItem> Pooler => _pooler;
    protected override Pooler<PoolableTransform> PoolerSeparator => _separatorPooler;
    /// <summary>
    /// Separators are used only when the separator pooler has a prefab assigned.
    /// </summary>
    protected override bool UseSeparator => _separatorPooler?.Prefab != null;


    /// <summary>
    /// Non-generic subclass marked serializable so the item pooler can be stored as a serialized
    /// field.
    /// </summary>
    [System.Serializable]
    private class SelectorItemPooler : BehaviourPooler<ProfileSelectorItem>
    {
      private SelectorItemPooler(int count) : base(count) { }
    }
  }
}
