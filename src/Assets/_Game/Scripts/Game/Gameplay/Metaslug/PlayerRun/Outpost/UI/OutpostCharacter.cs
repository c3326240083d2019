/*
 * Drives one character in the outpost scene. It loads the character's animation table
 * synchronously, loops an idle, and counts ticks toward a random delay, after which it plays a
 * one-shot idle variant picked at random. Clicking the button registers this sheet as the selected
 * character. The selection listener then switches between the plain and selected idle sets and
 * plays the selection transition. Every animation is also played on the SyncAnimPlayer helpers and
 * announced through the static onPlayAnim event. Button, selection and tick registration follow
 * OnEnable and OnDisable, and tables are released in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Serialization;

using ScriptableObjectExtensions = Rentetor.ScriptableObjectExtensions;
using EnumerableExtensions = Rentetor.Tools.Extensions.EnumerableExtensions;
using Random = UnityEngine.Random;
using EventExtensions = Rentetor.LButtonExtensions;
using Action = System.Action;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    using Characters;
    using Tools.GUI;
    using Rentetor.Helpers.Coroutines;
    using Tools.ValueTarget;

    public class OutpostCharacter : MonoBehaviour
    {
        [SerializeField]
        private CharacterSheet _sheet;

        [SerializeField]
        private CharacterReference _selectedCharacter;

        [SerializeField]
        private PartySaveData _team;
        
        [SerializeField]
        private Characters.UI.CharacterSheetUI _view;

        [SerializeField]
        private LButton _button;
        
        [SerializeField]
        private BoolTarget _isSelected;

        [SerializeField]
        private BoolTarget _isInTeam;
        
        [SerializeField]
        private CharacterAnimPlayer _animPlayer;

        [SerializeField]
        private List<SyncAnimPlayer> _syncAnimPlayers;

        [SerializeField]
        private string _animTablePrefix;

        [SerializeField]
        private Anim _idle;

        /// <summary>
        /// Minimum and maximum of the random wait, in ticks; integer Random.Range excludes the
        /// maximum, so (10, 20) yields 10 to 19, and the default zero range yields 0.
        /// </summary>
        [SerializeField]
        private Vector2Int _randomDelayInTicksRange = Vector2Int.zero;
        
        [SerializeField]
        private List<Anim> _idles;

        [SerializeField]
        [FormerlySerializedAs("_onSelected")]
        private Anim _onSelectedTransition;
        
        [SerializeField]
        private Anim _selectedIdle;

        [SerializeField]
        private Anim _tpOut;
        
        [SerializeField]
        private List<Anim> _selectedIdles;

        /// <summary>
        /// Last applied selection state, so repeated notifications with the same result are
        /// ignored.
        /// </summary>
        private bool _selected;
        
        /// <summary>
        /// The tick counter starts at minus the length of the playing one-shot, so the wait toward
        /// _nextTickId begins only once that animation has run out.
        /// </summary>
        private int _currentTickId;
        private int _nextTickId;
        /// <summary>
        /// Index of the last random pick, shared by both idle lists, so the same index is not drawn
        /// twice in a row.
        /// </summary>
        private int _lastAnimId;

        private Action _onCharacterSelectedUpdatedAction;
        private Action _onClickCallback;
        private Action _onTickCallback;

        private CharacterAnimationsTable _table;
        private AsyncOperationHandle<CharacterAnimationsTable> _tableLoadOperation;
        /// <summary>
        /// Static event raised by every PlayAnim call with this GameObject, the table name and the
        /// animation name; both names are null when no animation is set.
        /// </summary>
        public static System.Action<GameObject, string, string> onPlayAnim;
        
        private Action OnCharacterSelectedUpdatedAction => _onCharacterSelectedUpdatedAction ?? (_onCharacterSelectedUpdatedAction = OnCharacterSelectedUpdated);

        private Action OnClickCallback => _onClickCallback ?? (_onClickCallback = OnClick);

        private Action OnTickCallback => _onTickCallback ?? (_onTickCallback = () => OnTick());

        private CharacterAnimationsTable Table => _table;

        public bool IsActive { get; private set; }

        private void Awake()
        {
            // The table has to be loaded before the first PlayAnim, which reads Table.
            LoadTables();

            PlayAnim(_idle, true, out OrientedMsAnimation _);
            
            bool isInTeam = _team.Contains(_sheet);
            
            _isSelected.SafeSetValue(_selected);
            _isInTeam.SafeSetValue(isInTeam);
            
            // Only party members can be clicked, and only they are marked active.
            EventExtensions.SafeSetInteractable(_button, isInTeam);

            // Starting at -1 means the first random idle plays after the drawn delay plus 2 ticks.
            _currentTickId = -1;
            _nextTickId = GetRandomDelay(_randomDelayInTicksRange);

            if (isInTeam)
            {
                IsActive = true;
            }
        }

        private void OnEnable()
        {
            Register(true);
        }

        private void OnDisable()
        {
            Register(false);
        }

        private void OnDestroy()
        {
            Register(false);

            ReleaseTables();
        }

        private void Register(bool toggle)
        {
            // The sheet is bound to its view while enabled and cleared on disable.
            _view.Safe()?.SetInstance(toggle ? _sheet : null);
            
            EventExtensions.Listen(_button, OnClickCallback, toggle);
            _selectedCharacter.Listen(this, OnCharacterSelectedUpdatedAction, toggle);
            
            OnTickCallback.Register(toggle);

            if (toggle)
            {
                _animPlayer.InitTick();
                
                foreach (SyncAnimPlayer syncAnimPlayer in _syncAnimPlayers)
                {
                    syncAnimPlayer.InitTick();
                }
            }
            else
            {
                _animPlayer.StopTick();
                
                foreach (SyncAnimPlayer syncAnimPlayer in _syncAnimPlayers)
                {
                    syncAnimPlayer.StopTick();
                }
            }
        }

        public CharacterSheet CharacterSheet => _sheet;

        public IEnumerator PlayTpOut()
        {
            return OnTpOut();
        }

        private void LoadTables()
        {
            // WaitForCompletion blocks until the addressable table has loaded, so Table can be
            // used as soon as this returns; the address is the sheet prefix followed by
            // _animTablePrefix.
            _tableLoadOperation = Rentetor.ValleLia.Characters.CharacterAnimationsTable.LoadAsync(_sheet.Prefix + _animTablePrefix);
            _table = _tableLoadOperation.WaitForCompletion();

            foreach (SyncAnimPlayer syncAnimPlayer in _syncAnimPlayers)
            {
                syncAnimPlayer.LoadTable();
            }
        }

        private void ReleaseTables()
        {
            // The main handle is released only when a table was loaded, and the field is nulled so
            // a second call skips it.
            if (_table != null)
            {
                Addressables.Release(_tableLoadOperation);
                
                _table = null;
            }

            foreach (SyncAnimPlayer syncAnimPlayer in _syncAnimPlayers)
            {
                syncAnimPlayer.ReleaseTable();
            }
        }

        private IEnumerator OnTpOut()
        {
            // Stops the idle loop so the _tpOut one-shot is not replaced by it.
            _animPlayer.CancelLoop();

            PlayAnim(_tpOut, false, out OrientedMsAnimation anim);

            // Waits until the player moves on from that animation, then hides the character by
            // setting the renderer alpha to 0.
            yield return _animPlayer.WaitForCurrentChange(anim);

            _animPlayer.Renderer.SafeSetAlpha(0);
        }

        private void PlayAnim(Anim anim, bool loop, out OrientedMsAnimation oriented)
        {
            // With no animation set, nothing plays, but listeners still get null names, which
            // OutpostAudio uses to drop this object's player.
            if (anim == null || anim.anim.IsNullOrEmpty())
            {
                oriented = null;

                onPlayAnim?.Invoke(gameObject, null, null);

                return;
            }

            MsAnimation msAnimation = Table.GetAnim(anim.anim);
            // The oriented variant is chosen by the literal keys "Back" or "Front".
            string facing = anim.back ? "Back" : "Front";
            oriented = msAnimation?.GetOrientedAnim(facing);

            if (loop)
            {
                _animPlayer.Loop(oriented, anim.flip);
            }
            else
            {
                _animPlayer.PlayOnce(oriented, anim.flip);
            }

            foreach (SyncAnimPlayer syncAnimPlayer in _syncAnimPlayers)
            {
                syncAnimPlayer.PlayAnim(anim, loop);
            }

            onPlayAnim?.Invoke(gameObject, Table?.name, msAnimation?.AnimName);
        }

        private void OnCharacterSelectedUpdated()
        {
            // The selected sheet is compared with this one by reference.
            bool isSelected = _selectedCharacter.SafeGetObject() == _sheet;
            
            if (isSelected == _selected)
            {
                return;
            }
            
            _selected = isSelected;
            _isSelected.SafeSetValue(isSelected);
            _currentTickId = 0;

            if (isSelected)
            {
                // The selected idle loop is started first, and then the transition is requested as
                // a one-shot.
                PlayAnim(_selectedIdle, true, out OrientedMsAnimation _);
                
                PlayAnim(_onSelectedTransition, false, out OrientedMsAnimation onSelectedAnim);
                // The unary minus applies to the nullable duration, so a missing animation gives
                // null and ?? turns it into 0; a 12-tick transition starts the counter at -12.
                _currentTickId = -onSelectedAnim?.TickDuration ?? 0;
                _nextTickId = GetRandomDelay(_randomDelayInTicksRange);
            }
            else
            {
                PlayAnim(_idle, true, out OrientedMsAnimation idleAnim);
                // Deselecting restarts the plain idle loop and offsets the counter by its full
                // length before the random wait begins.
                _currentTickId = -idleAnim?.TickDuration ?? 0;
                _nextTickId = GetRandomDelay(_randomDelayInTicksRange);
            }
        }

        private void OnTick()
        {
            _currentTickId++;

            if (_currentTickId > _nextTickId)
            {
                int randomDelay = GetRandomDelay(_randomDelayInTicksRange);

                // A new delay is drawn before the animation plays, so it governs the wait after
                // this animation.
                _nextTickId = randomDelay;

                Anim anim = _selected ? GetRandomAnim(_selectedIdles) : GetRandomAnim(_idles);
                
                PlayAnim(anim, false, out OrientedMsAnimation nextAnim);
                
                // Example: a 12-tick one-shot with a drawn delay of 5 sets the counter to -12; it
                // passes 5 after 18 more ticks, when the next random idle plays.
                _currentTickId = -(nextAnim?.TickDuration ?? 0);
            }
        }

        private Anim GetRandomAnim(List<Anim> anims)
        {
            int count = anims.Count;

            // With zero or one entry, the list's first slot is returned and _lastAnimId is left
            // unchanged.
            if (count <= 1)
            {
                return anims.SafeGet(0);
            }

            int random = Random.Range(0, count);

            // A repeat of the previous index is redrawn by recursion, so with two entries they
            // alternate; since the index is shared, a pick from one list is also excluded in the
            // other.
            if (random == _lastAnimId)
            {
                return GetRandomAnim(anims);
            }

            _lastAnimId = random;
            
            return anims.SafeGet(random);
        }

        private int GetRandomDelay(Vector2Int randomTickDelayRange)
        {
            return Random.Range(randomTickDelayRange.x, randomTickDelayRange.y);
        }
        
        private void OnClick()
        {
            // Registering the sheet notifies each OutpostCharacter listening to this reference, so
            // this one becomes selected and the others deselect.
            _selectedCharacter.RegisterObject(_sheet);
        }

        /// <summary>
        /// Reloads the tables and shows the first sprite of the idle's oriented animation on the
        /// renderer, then marks the renderer dirty; any missing piece along the way ends it early.
        /// </summary>
        private void OnSheetChange()
        {
            if (_sheet.IsNull() || _animPlayer.IsNull() ||_animPlayer.Renderer.IsNull())
            {
                return;
            }
            
            ReleaseTables();
            LoadTables();

            if (_table.IsNull())
            {
                return;
            }
            
            if (_idle == null || _idle.anim.IsNullOrEmpty())
            {
                return;
            }
            
            MsAnimation msAnimation = _table.GetAnim(_idle.anim);
            string facing = _idle.back ? "Back" : "Front";

            if (msAnimation == null)
            {
                return;
            }
            
            OrientedMsAnimation oriented = msAnimation?.GetOrientedAnim(facing);

            if (oriented == null)
            {
                return;
            }

            Sprite firstSprite = EnumerableExtensions.First(oriented.Sprites);
            _animPlayer.Renderer.SafeSetSprite(firstSprite);
            ScriptableObjectExtensions.RentetorSetDirty(_animPlayer.Renderer);
        }

        /// <summary>
        /// Serializable animation entry with a name, facing and flip, plus per-prefix name
        /// overrides used by the sync players.
        /// </summary>
        [System.Serializable]
        private class Anim
        {
            public string anim;

            public bool back;

            public bool flip;

            [SerializeField]
            private List<SyncAnimOverride> _syncOverride;

            public string GetAnim(SyncAnimPlayer syncAnim)
            {
                // The first override whose prefix exactly matches the sync player's prefix wins;
                // otherwise the main name is used.
                foreach (SyncAnimOverride o in _syncOverride)
                {
                    if (string.Compare(o.animPrefix, syncAnim.AnimPrefix) == 0)
                    {
                        return o.animOverride;
                    }
                }

                return anim;
            }
            
            [System.Serializable]
            private class SyncAnimOverride
            {
                public string animPrefix = "computer_";
                public string animOverride = "idle";
            }
        }

        /// <summary>
        /// Secondary animator kept in step with the character; it reads its own table, found by
        /// _animTablePrefix, and prefixes each animation name with _animPrefix.
        /// </summary>
        [System.Serializable]
        private class SyncAnimPlayer
        {
            [SerializeField]
            private CharacterAnimPlayer _animPlayer;

            [SerializeField]
            private string _animTablePrefix = "propHQ";

            [SerializeField]
            private string _animPrefix = "computer_";
            private CharacterAnimationsTable _table;
            private AsyncOperationHandle<CharacterAnimationsTable> _tableLoadOperation;

            private CharacterAnimationsTable Table => _table;
            public string AnimPrefix => _animPrefix;

            public void InitTick()
            {
                _animPlayer.InitTick();
            }

            public void LoadTable()
            {
                _tableLoadOperation = Rentetor.ValleLia.Characters.CharacterAnimationsTable.LoadAsync(_animTablePrefix);
                _table = _tableLoadOperation.WaitForCompletion();
            }
            
            public void ReleaseTable()
            {
                Addressables.Release(_tableLoadOperation);
                _table = null;
            }

            public void PlayAnim(Anim anim, bool loop)
            {
                // Unlike the owner, a missing animation here returns without playing anything and
                // raises no event.
                if (anim == null || anim.anim.IsNullOrEmpty())
                {
                    return;
                }

                string animName = anim.GetAnim(this);
                
                // Example: name "idle" with prefix "computer_" looks up "computer_idle".
                MsAnimation msAnimation = Table.GetAnim(_animPrefix + animName);

                if (msAnimation == null)
                {
                    return;
                }
                
                string facing = anim.back ? "Back" : "Front";
                OrientedMsAnimation oriented = msAnimation.GetOrientedAnim(facing);

                if (loop)
                {
                    _animPlayer.Loop(oriented, anim.flip);
                }
                else
                {
                    _animPlayer.PlayOnce(oriented, anim.flip);
                }
            }

            public void StopTick()
            {
                _animPlayer.StopTick();
            }
        }
    }
}
