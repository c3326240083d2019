using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for a reward's icon on the mission result (its art in the game), moved by the game's reward transition
    /// as its reward is applied: each flight is recorded as it lands (the icon hidden again), and printed once after the line.
    /// </summary>
    public class RewardFlightView : MonoBehaviour
    {
        /// <summary>The flights landed since the screen was last printed.</summary>
        public static readonly List<string> Landed = new List<string>();

        [SerializeField] private TMP_Text _text;

        private void OnDisable() => Landed.Add(_text.text);
    }
}
