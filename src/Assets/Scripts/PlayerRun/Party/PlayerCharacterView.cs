/*
 * Shows one party member's portrait, name, level and experience, read from the party save each
 * time the object is enabled. It does not refresh on later save changes.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class PlayerCharacterView : MonoBehaviour
    {
        [SerializeField] private int _characterIndex;
        [SerializeField] private PartySaveData _data;
        [SerializeField] private XpTable _xpTable;

        [SerializeField] private Image _portrait;
        [SerializeField] private TextMeshProUGUI _name;
        [SerializeField] private TextMeshProUGUI _level;
        [SerializeField] private TextMeshProUGUI _xp;

        private void OnEnable()
        {
            // Slots past the party size hide themselves; with two members, index 2 deactivates.
            if (_characterIndex >= _data.Count)
            {
                gameObject.SetActive(false);
                return;
            }

            CharacterSheet sheet = _data.GetCharacter(_characterIndex);
            int level = _data.GetLevel(_characterIndex);
            int totalXp = _data.GetTotalXP(_characterIndex);
            // Only the out values are used: the XP required for the next level, and whether the
            // level cap is reached, which switches the XP text to LVL MAX.
            _data.CanLevelUp(_characterIndex, _xpTable, out int requiredXp, out bool alreadyLevelMax);

            _portrait.sprite = sheet.Sprite;
            _name.text = sheet.DisplayName;
            _level.text = $"Level {level}";
            _xp.text = alreadyLevelMax ? "LVL MAX" : $"XP {totalXp}/{requiredXp}";
        }
    }
}
