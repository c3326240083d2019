using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using TMPro;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>A kit tile: the kit's name, and its view (index, lock, price) handed the kit.</summary>
    public class StartingKitSelectorItem : SelectorItem<StartingKit>
    {
        [SerializeField] private TMP_Text _name;
        [SerializeField] private StartingKitUI _ui;

        protected override void OnUpdated()
        {
            base.OnUpdated();
            _name.text = Item?.DisplayName;
            _ui.SetInstance(Item);
        }
    }
}
