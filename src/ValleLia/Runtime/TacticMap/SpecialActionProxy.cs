using System;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// A special action a unit can use on the tactic map (strategic assets are special actions kept between missions).
    /// </summary>
    [CreateAssetMenu(fileName = "SpecialActionProxy", menuName = "ValleLia/TacticMap/SpecialActionProxy")]
    public class SpecialActionProxy : RentetorScriptableObject, ISelectable, IUpdateable
    {
        [NonSerialized] private Action _onUpdate;

        public string UniqueId => name;
        public string DisplayName => name;

        /// <summary>No icon: the art is not in this project.</summary>
        public Sprite Sprite => null;

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle) _onUpdate += callback;
            else _onUpdate -= callback;
        }

        /// <summary>Tells its views that it changed (its uses left...).</summary>
        public void CallUpdate() => _onUpdate?.Invoke();
    }
}
