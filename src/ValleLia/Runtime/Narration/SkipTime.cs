using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    /// <summary>The game's pace while a story is skipped: fast (its time scale) until back to normal.</summary>
    [CreateAssetMenu(fileName = "SkipTime", menuName = "ValleLia/Narration/SkipTime")]
    public class SkipTime : RentetorScriptableObject
    {
        [SerializeField] private float _fastTimeScale = 4f;

        public void FastMode() => Time.timeScale = _fastTimeScale;

        public void NormalMode() => Time.timeScale = 1f;
    }
}
