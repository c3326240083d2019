using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>
    /// Plays a character's frame animations, a frame a tick: once (then none is current) or in a loop. Stand-in for the
    /// game's sprite player: no sprite is drawn (nor flipped), only the frames are counted; the renderer only keeps a sprite and an alpha.
    /// </summary>
    public class CharacterAnimPlayer : MonoBehaviour
    {
        [SerializeField] private Image _renderer;

        private OrientedMsAnimation _current;
        private bool _loop;
        private bool _ticking;
        private int _frame;
        private int _frameLimit;

        public Image Renderer => _renderer;

        public void InitTick() => _ticking = true;

        public void StopTick() => _ticking = false;

        public void ClearCurrent() => _current = null;

        public void CancelLoop() => _loop = false;

        public void Loop(OrientedMsAnimation anim, bool flip) => Play(anim, true);

        public void PlayOnce(OrientedMsAnimation anim, bool flip) => Play(anim, false);

        /// <summary>Ends the current animation after <paramref name="count"/> frames.</summary>
        public void LimiteFrames(int count) => _frameLimit = count;

        public IEnumerator WaitForCurrentChange(OrientedMsAnimation anim)
        {
            while (anim != null && _current == anim) yield return null;
        }

        private void Play(OrientedMsAnimation anim, bool loop)
        {
            _current = anim;
            _loop = loop;
            _frame = 0;
            _frameLimit = 0;
        }

        private void Update()
        {
            if (!_ticking || _current == null) return;
            _frame++;
            int last = _frameLimit > 0 ? Mathf.Min(_frameLimit, _current.frameCount) : _current.frameCount;
            if (_frame < last) return;
            if (_loop && _frameLimit == 0) _frame = 0;
            else _current = null;
        }
    }
}
