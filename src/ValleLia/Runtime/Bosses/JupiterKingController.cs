using UnityEngine;

namespace Rentetor.ValleLia.Bosses.JupiterKing
{
    /// <summary>The Jupiter King fight's settings; a tester can force the true ending.</summary>
    [CreateAssetMenu(fileName = "JupiterKingController", menuName = "ValleLia/Bosses/JupiterKingController")]
    public class JupiterKingController : RentetorScriptableObject
    {
        [SerializeField] private bool _forceTrueEnding;

        public bool ForceTrueEnding { get => _forceTrueEnding; set => _forceTrueEnding = value; }
    }
}
