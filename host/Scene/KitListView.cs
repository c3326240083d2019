using System.Collections.Generic;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PlayerRun.Host
{
    /// <summary>
    /// The barracks' kit tiles (their prefab in the game): a button a kit of the character, named with its price while it is
    /// locked; pressing one picks it.
    /// </summary>
    public class KitListView : CharacterSheetUiElement
    {
        [SerializeField] private MacroData _macro;
        [SerializeField] private CharacterStartingConfigurationsTable _kits;
        [SerializeField] private StartingKitReference _picked;
        [SerializeField] private GameObject _prefab;

        private readonly List<GameObject> _tiles = new List<GameObject>();
        private System.Action _onMacroChange;

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _macro.RegisterUpdateCallback(_onMacroChange ??= () => SetUp(Current), toggle);
        }

        protected override void SetUp(CharacterSheet sheet)
        {
            foreach (GameObject tile in _tiles) Destroy(tile);
            _tiles.Clear();
            if (sheet == null || !_kits.TryGetStartingConfiguration(sheet, out CharacterStartingConfiguration config)) return;
            for (int i = 0; i < config.kits.Count; i++)
            {
                StartingKit kit = config.kits[i];
                GameObject tile = Instantiate(_prefab, transform);
                tile.SetActive(true);
                bool locked = !_macro.GetIsStartingKitUnlocked(sheet.UniqueId, i);
                _macro.TryGetStartingKitPrice(sheet.UniqueId, i, out CharacterMacroPrice price);
                tile.transform.GetComponentInChildren<TMP_Text>(true).text = locked ? $"{kit.DisplayName} (locked: {price.Credit} credits)" : kit.DisplayName;
                tile.GetComponent<Button>().onClick.AddListener(() => _picked.SetObject(kit));
                _tiles.Add(tile);
            }
        }
    }
}
