using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>Shows an area of effect (its grid in the game; here the cells it covers).</summary>
    public class AoEPatronView : MonoBehaviour
    {
        [SerializeField] private TMP_Text _text;

        public void Setup(AoEPatron patron) => _text.SafeSetText(patron == null ? null : $"AoE: {string.Join(" ", patron.Cells)}");
    }
}
