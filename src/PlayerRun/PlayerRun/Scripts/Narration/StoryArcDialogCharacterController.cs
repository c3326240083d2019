/*
 * Drives one on-screen dialog character. It loads the character's addressable animation table from
 * its sheet, types each line out character by character with a sound, and plays emote animations
 * around the text. SetUp must finish before lines play, because every animation lookup needs the
 * loaded table; until then lookups fail and no clip plays. For each line it plays the previous
 * emote's End clip, then the new emote's Start clip followed by its Loop clip while the text
 * reveals. The bubble sprite follows the current emote.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    internal class StoryArcDialogCharacterController : DialogCharacterController 
    {
        /// <summary>
        /// Characters revealed per second: at 5, a 20-character line is fully shown once 4 seconds
        /// have passed.
        /// </summary>
        [SerializeField] private FloatValueRef _charSpeed = new(5);
        
        // ui
        [SerializeField] private CharacterSheetUI _ui;
        [SerializeField] private CharacterAnimPlayer _animPlayer;
        [SerializeField] private TextMeshProUGUI _dialogText;
        [SerializeField] private LocalizeStringValueTarget _dialogTarget;
        [SerializeField] private CanvasFade _fade;

        // anim
        [SerializeField] private string _animTablePrefix;
        [SerializeField] private string _idle;
        [SerializeField] private string _speak;
        [SerializeField] private bool _flip;
        /// <summary>
        /// Key passed to each animation's GetOrientedAnim to pick the variant that is played.
        /// </summary>
        [SerializeField] private string _orientation;
        
        // bubble
        [SerializeField] private Sprite _defaultBubble;
        /// <summary>
        /// Per-emote bubble sprites. SetBubble uses the first entry whose emote equals LatestEmote
        /// and falls back to _defaultBubble.
        /// </summary>
        [SerializeField] private List<BubbleOverride> _bubbles;
        [SerializeField] private SpriteTarget _bubbleTarget;
        
        // sfx
        [SerializeField] private AudioPlayer _audioPlayer;
        [SerializeField] private AudioEvent _sfx;

        // implementation
        private CharacterAnimationsTable _table;
        /// <summary>
        /// Kept so the addressable load can be released later. ReleaseTable treats a non-null
        /// _table as the sign that this handle is live.
        /// </summary>
        private AsyncOperationHandle<CharacterAnimationsTable> _tableLoadOperation;
        /// <summary>
        /// Emote of the line now playing, with 'é' already replaced. The next PlayLine plays this
        /// emote's End clip before switching.
        /// </summary>
        private string LatestEmote { get; set; }
        
        private void OnDestroy() 
        {
            ReleaseTable();
        }

        /// <summary>
        /// Releases the handle only when a table is loaded, then clears _table so a second call
        /// does nothing.
        /// </summary>
        private void ReleaseTable()
        {
            if (_table == null) 
                return;
            Addressables.Release(_tableLoadOperation);
            _table = null;
        }

        /// <summary>
        /// Binds the sheet to the UI first, even when it is null; a null sheet then releases any
        /// loaded table and stops. Otherwise it loads the table named by the sheet's Prefix
        /// followed by _animTablePrefix. After the load it loops the "Neutre" emote (key
        /// "EmotesNeutreLoop"), restarts the animation tick and applies the fade at once with
        /// false.
        /// </summary>
        internal IEnumerator SetUp(CharacterSheet sheet) 
        {
            _ui.Safe()?.SetInstance(sheet);

            if (sheet.IsNull()) 
            {
                ReleaseTable();
                yield break;
            }

            string prefix = sheet.Prefix;

            _tableLoadOperation = CharacterAnimationsTable.LoadAsync(prefix + _animTablePrefix);
            yield return _tableLoadOperation;

            _table = _tableLoadOperation.Result;
            TryLoopEmotes("Neutre");
            _animPlayer.InitTick();
            _fade.FadeImmediate(false);
        }

        internal protected override IEnumerator SetupLine(DialogEntry dialogLine) 
        {
            // Hides every character first, so nothing shows before PlayLine reveals it.
            _dialogText.maxVisibleCharacters = 0;
            _dialogTarget.SafeSetValue(dialogLine.localized);

            // When a localize target is assigned, it has already received the text, so the async
            // fallback below is skipped.
            if (_dialogTarget.IsNotNull()) 
                yield break;

            using var wText = PoolableWrapper<string>.Pool();
            yield return dialogLine.localized.GetLocalizedStringAsync(wText);
            string text = wText.value;
            _dialogText.text = text;
        }

        /// <summary>
        /// Without a fade component it returns at once, so the transition waiting on it doesn't
        /// stall.
        /// </summary>
        internal protected override IEnumerator Fade(bool fadeIn) 
        {
            if (_fade == null) 
                yield break;
        
            yield return _fade.FadeRoutine(fadeIn);
        }

        /// <summary>
        /// Waits for the previous emote's End clip, then reads this line's emote tag. The Start and
        /// Loop clips run as a separate coroutine while the text types, and the method waits for
        /// both.
        /// </summary>
        internal protected override IEnumerator PlayLine(DialogEntry dialogLine) 
        {
            _dialogText.maxVisibleCharacters = 0;

            yield return PlayEmotes(LatestEmote, EEmotes.End);
            // StartAnim plays nothing when this emote is null or whitespace.
            TryGetEmote(dialogLine, out string emote);
            LatestEmote = emote;
            
            _animPlayer.StopTick();
            _animPlayer.InitTick();
            
            var startAndLoop = StartAnim(emote).StartCoroutine();
            yield return PlayText();
            yield return startAndLoop;
            
            // Large enough to show every character once typing and animation are done.
            _dialogText.maxVisibleCharacters = 99999;
        }

        internal protected override void Clear() 
        {
            _dialogText.text = null;
            _dialogText.maxVisibleCharacters = 0;
        }

        private bool TrySetAnim(string animId) 
        {
            if (!TryGetAnim(animId, out var anim))
                return false;
            _animPlayer.Loop(anim, _flip);
            return true;
        }

        /// <summary>
        /// Fails when the table is not loaded yet, when the id is missing, or when the animation
        /// has no variant for _orientation.
        /// </summary>
        private bool TryGetAnim(string animId, out OrientedMsAnimation orientedAnim) 
        {
            orientedAnim = null;
            
            if (_table.IsNull()) 
                return false;

            var anim = _table.GetAnim(animId);
            if (anim == null) 
                return false;

            orientedAnim = anim.GetOrientedAnim(_orientation);
            return orientedAnim != null;
        }
        
        /// <summary>
        /// Builds keys such as "EmotesNeutreStart" from an emote id and a phase.
        /// </summary>
        private string GetEmotesAnim(string animId, EEmotes emotes) 
            => $"Emotes{animId}{emotes}";

        /// <summary>
        /// Reveals characters by elapsed time, not by frame count: each frame the visible count is
        /// floor(speed × elapsed). With speed 5 and 0.5 s elapsed, 2 characters show. The bubble is
        /// chosen from LatestEmote first, so PlayLine assigns it before calling this. The sound is
        /// played on every frame of the loop.
        /// </summary>
        private IEnumerator PlayText() 
        {        
            var info = _dialogText.GetTextInfo(_dialogText.text);
            var charCount = info.characterCount;
            float charSpeed = _charSpeed;
            
            int instCount = 0;
            float timer = 0;
            
            SetBubble();
            while (instCount < charCount) 
            {
                yield return null;
                
                timer += Time.deltaTime;
                instCount = Mathf.FloorToInt(charSpeed * timer);
                _dialogText.maxVisibleCharacters = instCount;

                _audioPlayer.SafePlay(_sfx, transform);
            }
        }

        private IEnumerator StartAnim(string speakAnim)
        {
            if (!speakAnim.IsNullOrWhitespace())
            {
                yield return PlayEmotes(speakAnim, EEmotes.Start);
                var intro = GetEmotesAnim(speakAnim, EEmotes.Loop);
                TrySetAnim(intro); 
            }
        }

        /// <summary>
        /// Returns a wait that lasts until the one-shot clip stops being current, or null when no
        /// such clip exists; yielding null just waits one frame.
        /// </summary>
        private IEnumerator PlayEmotes(string anim, EEmotes emotes)
        {
            var key = GetEmotesAnim(anim, emotes);
            if (TryGetAnim(key, out var emotesAnim))
            {
                _animPlayer.PlayOnce(emotesAnim, _flip);
                return _animPlayer.WaitForCurrentChange(emotesAnim);
            }
            return null;
        }

        private bool TryLoopEmotes(string anim)
        {
            var key = GetEmotesAnim(anim, EEmotes.Loop);
            return TrySetAnim(key);
        }

        /// <summary>
        /// Replaces each 'é' with 'e', so a tag such as "Enervé" looks up keys such as
        /// "EmotesEnerveStart".
        /// </summary>
        private bool TryGetEmote(DialogEntry dialogLine, out string emote)
        {
            if (dialogLine.localized.TryGetTag<AnimIdTag>(out emote))
            {
                emote = emote.Replace('é', 'e');
                return true;
            }
            return false;
        }

        private void SetBubble()
        {
            foreach (var b in _bubbles)
            {
                if (b.emote != LatestEmote)
                    continue;
                _bubbleTarget.SafeSetValueIfChange(b.sprite);
                return;
            }
            _bubbleTarget.SafeSetValueIfChange(_defaultBubble);
        }

        [System.Serializable]
        private class BubbleOverride
        {
            public string emote;
            public Sprite sprite;
        }

        /// <summary>
        /// Phase suffix that GetEmotesAnim appends to emote keys.
        /// </summary>
        private enum EEmotes
        {
            Start,
            Loop,
            End,
        }
    }
}
