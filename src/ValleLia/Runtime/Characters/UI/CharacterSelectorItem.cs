using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.Characters.UI
{
    /// <summary>An entry of a <see cref="CharacterSelector"/>: its name, and its character's view when it has one.</summary>
    public class CharacterSelectorItem : SelectorItem<CharacterSheet>
    {
        [SerializeField] private CharacterSheetUI _ui;

        protected override void OnUpdated()
        {
            base.OnUpdated();
            if (_ui != null) _ui.SetInstance(_item);
        }
    }
}
