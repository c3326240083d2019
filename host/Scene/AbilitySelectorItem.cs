using System.Collections.Generic;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Abilities;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>An ability's entry: its name, and its views (lock, price) handed its ability.</summary>
    public class AbilitySelectorItem : SelectorItem<AbilityContext>
    {
        [SerializeField] private List<AbilityUiElement> _views = new List<AbilityUiElement>();

        protected override void OnUpdated()
        {
            base.OnUpdated();
            foreach (AbilityUiElement view in _views) view.SetInstance(Item);
        }
    }
}
