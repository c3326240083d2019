using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.UI
{
    /// <summary>A special action as a list shows it: the action, and the unit that holds it (none for the party's strategic assets). Pooled.</summary>
    public class SpecialActionUiContext : IPoolable, ISelectable, IUpdateable
    {
        public CharacterInstance Owner { get; set; }
        public SpecialActionProxy SA { get; set; }

        public string DisplayName => SA.Safe()?.DisplayName;
        public Sprite Sprite => null;

        public static SpecialActionUiContext Get() => StaticPooler<SpecialActionUiContext>.Get();

        /// <summary>Its views follow its action's updates (its uses left...).</summary>
        public void RegisterUpdateCallback(Action callback, bool toggle) => SA.Safe()?.RegisterUpdateCallback(callback, toggle);

        public void Prepare()
        { }

        public void ResetElement()
        {
            Owner = null;
            SA = null;
        }
    }
}
