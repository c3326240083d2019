using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities.Descriptions
{
    /// <summary>One ability of a list, shown by its name.</summary>
    public class AbilityTooltipItemView : MonoBehaviour
    {
        [SerializeField] private TMP_Text _name;

        public void SetAbility(Ability ability) => _name.SafeSetText(ability?.DisplayName);
    }
}
