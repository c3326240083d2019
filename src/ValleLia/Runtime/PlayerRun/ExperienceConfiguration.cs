using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>How the XP gained in a mission is kept at its end.</summary>
    [CreateAssetMenu(fileName = "ExperienceConfiguration", menuName = "ValleLia/PlayerRun/ExperienceConfiguration")]
    public class ExperienceConfiguration : RentetorScriptableObject
    {
        [Tooltip("Only the units still standing keep the XP they gained")]
        [SerializeField] private bool _unitsMustBeAlive;

        public bool UnitsMustBeAlive => _unitsMustBeAlive;
    }
}
