/*
 * Drives the sprite animations of a car and its riders on the campaign selection screen. Start
 * loads one animation table synchronously and OnDestroy releases it. Each Play method takes the
 * party's player characters and uses the first as driver. It orders the rest by _passengerOrder
 * and pairs them with _passengers slots by index. It then starts one coroutine per rider and per
 * car part and waits for all of them. Animation names join a phase prefix (move, idle, start,
 * stop) with a per-rider or per-part suffix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools;
using Rentetor.Tools.References;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Rentetor.ValleLia.Campaigns
{
    public class CampaignSelectionCarAnimation : MonoBehaviour
    {
        /// <summary>
        /// Frame cap applied in PlayStart to every start animation, for the driver as well as the
        /// other riders and car parts.
        /// </summary>
        [SerializeField] private Values.IntValueRef         _startCarAnimationFramesCount = default;

        /// <summary>
        /// Key passed to CharacterAnimationsTable.LoadAsync for the table that every animation
        /// lookup here reads.
        /// </summary>
        [SerializeField] private string                             _animTablePrefix         = "carselectHQ";
        [SerializeField] private CharacterAnimationsTableReference _animTableReference      = default;
        [SerializeField] private PartySaveData                      _partyData               = default;
        [SerializeField] private CharacterAnim                      _driver                  = default;
        [SerializeField] private List<CharacterAnim>                _passengers              = default;
        [SerializeField] private List<CarAnim>                      _syncAnims               = default;
        /// <summary>
        /// Reference order for passengers; Sort ranks riders by their index in this list.
        /// </summary>
        [SerializeField] private List<CharacterSheet>               _passengerOrder          = default;

        /// <summary>
        /// Loaded table and the handle it came from; the handle is what gets released, so the two
        /// are cleared together.
        /// </summary>
        CharacterAnimationsTable                                           _table;
        UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<CharacterAnimationsTable> _tableLoadOperation;

        /// <summary>
        /// Table for the ejected character, kept apart from _table: PlayAnimationLoop and
        /// PlayAnimationOnce never read it, and it is only handed out through _animTableReference.
        /// </summary>
        private CharacterAnimationsTable                                           _ejectedTable;
        private UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<CharacterAnimationsTable> _ejectedTableLoadOperation;


        private void Start()
        {
            LoadTable();
        }

        private void OnDestroy()
        {
            ReleaseTables();
        }

        /// <summary>
        /// Plays the moving loops with riders given explicitly instead of taken from the party:
        /// ejected goes to passenger slot 0 and passenger to slot 1. Once every routine has ended,
        /// it swaps in a freshly loaded table for the ejected character.
        /// </summary>
        public IEnumerator ANIntroPlayMove( CharacterSheet driver, CharacterSheet ejected, CharacterSheet passenger )
        {
            ToggleTick( true );

            using ( PoolableList<WaitForRentetorCoroutine>.Pool( out List<WaitForRentetorCoroutine> routines ) )
            {
                CoroutineHelper.StartAndAddRoutine( DriverAnimation( driver, _driver, _driver.MoveDrivePrefix, true ), routines );
                CoroutineHelper.StartAndAddRoutine( MoveCar( ejected, _passengers.SafeGet( 0 ) ), routines );
                CoroutineHelper.StartAndAddRoutine( MoveCar( passenger, _passengers.SafeGet( 1 ) ), routines );
                foreach ( CarAnim syncAnim in _syncAnims )
                {
                    CoroutineHelper.StartAndAddRoutine( MoveCar( syncAnim ), routines );
                }

                yield return CoroutineHelper.WaitForRoutines( routines );
            }

            // Releasing the previous ejected table first means repeated runs hold at most one such
            // handle.
            ReleaseEjectedTable();
            _ejectedTableLoadOperation = CharacterAnimationsTable.LoadAsync( ejected.Prefix );
            yield return _ejectedTableLoadOperation;
            _ejectedTable = _ejectedTableLoadOperation.Result;
            // The table is published only after the asynchronous load has finished.
            _animTableReference.SetObject( _ejectedTable );
        }

        /// <summary>
        /// The comparison is the difference of list positions, so a rider missing from
        /// _passengerOrder gets -1 and sorts ahead of listed ones. Example: order [A, B, C] and
        /// units [C, X, A] give keys 2, -1, 0, so the result is X, A, C.
        /// </summary>
        public void Sort( List<CharacterSheet> units )
        {
            units.Sort( ( p1, p2 ) => _passengerOrder.IndexOf( p1 ) - _passengerOrder.IndexOf( p2 ) );
        }

        /// <summary>
        /// Looping move animation for the whole party; the intro and outro start it without waiting
        /// on it and later play stop or start animations on the same players.
        /// </summary>
        internal IEnumerator PlayMove()
        {
            using ( GetPlayerUnits( out List<CharacterSheet> players ) )
            {
                // Index 0 of the party is taken as the driver and removed, so passenger i maps to
                // _passengers[i].
                CharacterSheet driver = players.RemoveAtAndGet( 0 );
                Sort( players );

                // Ticking is started on every player before any animation is queued.
                ToggleTick( true );

                using ( PoolableList<WaitForRentetorCoroutine>.Pool( out List<WaitForRentetorCoroutine> routines ) )
                {
                    CoroutineHelper.StartAndAddRoutine( DriverAnimation( driver, _driver, _driver.MoveDrivePrefix, true ), routines );
                    for ( int i = 0; i < players.Count; i++ )
                    {
                        CoroutineHelper.StartAndAddRoutine( MoveCar( players[ i ], _passengers.SafeGet( i ) ), routines );
                    }

                    foreach ( CarAnim syncAnim in _syncAnims )
                    {
                        CoroutineHelper.StartAndAddRoutine( MoveCar( syncAnim ), routines );
                    }

                    yield return CoroutineHelper.WaitForRoutines( routines );
                }
            }
        }

        /// <summary>
        /// Same layout as PlayMove, but with looping idle animations.
        /// </summary>
        internal IEnumerator PlayIdle()
        {
            using ( GetPlayerUnits( out List<CharacterSheet> players ) )
            {
                CharacterSheet driver = players.RemoveAtAndGet( 0 );
                Sort( players );

                ToggleTick( true );

                using ( PoolableList<WaitForRentetorCoroutine>.Pool( out List<WaitForRentetorCoroutine> routines ) )
                {
                    CoroutineHelper.StartAndAddRoutine( DriverAnimation( driver, _driver, _driver.IdleDrivePrefix, true ), routines );
                    for ( int i = 0; i < players.Count; i++ )
                    {
                        CoroutineHelper.StartAndAddRoutine( IdleCar( players[ i ], _passengers.SafeGet( i ) ), routines );
                    }

                    foreach ( CarAnim syncAnim in _syncAnims )
                    {
                        CoroutineHelper.StartAndAddRoutine( IdleCar( syncAnim ), routines );
                    }

                    yield return CoroutineHelper.WaitForRoutines( routines );
                }
            }
        }

        /// <summary>
        /// One-shot start animations, each capped at _startCarAnimationFramesCount frames; the
        /// outro waits for this before the car moves.
        /// </summary>
        internal IEnumerator PlayStart()
        {
            using ( GetPlayerUnits( out List<CharacterSheet> players ) )
            {
                CharacterSheet driver = players.RemoveAtAndGet( 0 );
                Sort( players );

                ToggleTick( true );

                using ( PoolableList<WaitForRentetorCoroutine>.Pool( out List<WaitForRentetorCoroutine> routines ) )
                {
                    CoroutineHelper.StartAndAddRoutine( DriverAnimation( driver, _driver, _driver.StartDrivetPrefix, false, _startCarAnimationFramesCount.GetValue ), routines );
                    for ( int i = 0; i < players.Count; i++ )
                    {
                        CoroutineHelper.StartAndAddRoutine( StartCar( players[ i ], _passengers.SafeGet( i ) ), routines );
                    }

                    foreach ( CarAnim syncAnim in _syncAnims )
                    {
                        CoroutineHelper.StartAndAddRoutine( StartCar( syncAnim ), routines );
                    }

                    yield return CoroutineHelper.WaitForRoutines( routines );
                }
            }
        }

        /// <summary>
        /// One-shot stop animations with no frame cap; the intro waits for this before switching to
        /// idle.
        /// </summary>
        internal IEnumerator PlayStop()
        {
            using ( GetPlayerUnits( out List<CharacterSheet> players ) )
            {
                CharacterSheet driver = players.RemoveAtAndGet( 0 );
                Sort( players );

                ToggleTick( true );

                using ( PoolableList<WaitForRentetorCoroutine>.Pool( out List<WaitForRentetorCoroutine> routines ) )
                {
                    CoroutineHelper.StartAndAddRoutine( DriverAnimation( driver, _driver, _driver.StopDrivePrefix, false ), routines );
                    for ( int i = 0; i < players.Count; i++ )
                    {
                        CoroutineHelper.StartAndAddRoutine( StopCar( players[ i ], _passengers.SafeGet( i ) ), routines );
                    }

                    foreach ( CarAnim syncAnim in _syncAnims )
                    {
                        CoroutineHelper.StartAndAddRoutine( StopCar( syncAnim ), routines );
                    }

                    yield return CoroutineHelper.WaitForRoutines( routines );
                }
            }
        }

        /// <summary>
        /// The load completes synchronously, so _table is ready for any Play call made after Start;
        /// every animation lookup depends on this having run.
        /// </summary>
        private void LoadTable()
        {
            ReleaseTable();
            _tableLoadOperation = CharacterAnimationsTable.LoadAsync( _animTablePrefix );
            _table = _tableLoadOperation.WaitForCompletion();
        }

        /// <summary>
        /// The guard is on the table, not the handle, so nothing is released when no table was
        /// stored.
        /// </summary>
        private void ReleaseTable()
        {
            if ( _table != null )
            {
                Addressables.Release( _tableLoadOperation );
                _table = null;
            }
        }

        private void ReleaseEjectedTable()
        {
            if ( _ejectedTable != null )
            {
                Addressables.Release( _ejectedTableLoadOperation );
                _ejectedTable = null;
            }
        }

        private void ReleaseTables()
        {
            ReleaseTable();
            ReleaseEjectedTable();
        }

        /// <summary>
        /// The returned pooled wrapper owns players; callers dispose it with using, and after that
        /// players must not be touched.
        /// </summary>
        private PoolableList<CharacterSheet> GetPlayerUnits( out List<CharacterSheet> players )
        {
            PoolableList<CharacterSheet> list = PoolableList<CharacterSheet>.Pool( out players );
            _partyData.FillPlayerCharacters( players );
            return list;
        }


        /// <summary>
        /// Returns no routine when the slot has no character, so the driver may be absent. Driver
        /// names join a drive prefix with the rider suffix: "moveDrive" plus "_{0}" formatted with
        /// a prefix "p1" gives "moveDrive_p1".
        /// </summary>
        private IEnumerator DriverAnimation( CharacterSheet character, CharacterAnim anim, string DriverPrefix, bool loopAnim, int framesCount = 0 )
        {
            if ( character.IsNull() ) return null;

            if ( loopAnim ) return PlayAnimationLoop( anim.Player, DriverPrefix + anim.GetAnimPrefix( character ) );
            return PlayAnimationOnce( anim.Player, DriverPrefix + anim.GetAnimPrefix( character ), framesCount );
        }

        IEnumerator StartCar( CharacterSheet character, CharacterAnim anim )
        {
            yield return PlayAnimationOnce( anim.Player, anim.StartPrefix + anim.GetAnimPrefix( character ), _startCarAnimationFramesCount.GetValue );
        }

        IEnumerator StartCar( CarAnim anim )
        {
            // Car parts use their fixed suffix, so "start" plus "_carBack" gives "start_carBack".
            yield return PlayAnimationOnce( anim.Player, anim.StartPrefix + anim.AnimPrefix, _startCarAnimationFramesCount.GetValue );
        }

        IEnumerator StopCar( CharacterSheet character, CharacterAnim anim )
        {
            yield return PlayAnimationOnce( anim.Player, anim.StopPrefix + anim.GetAnimPrefix( character ) );
        }

        IEnumerator StopCar( CarAnim anim )
        {
            yield return PlayAnimationOnce( anim.Player, anim.StopPrefix + anim.AnimPrefix );
        }

        IEnumerator MoveCar( CharacterSheet character, CharacterAnim anim )
        {
            yield return PlayAnimationLoop( anim.Player, anim.MovePrefix + anim.GetAnimPrefix( character ) );
        }

        IEnumerator MoveCar( CarAnim anim )
        {
            yield return PlayAnimationLoop( anim.Player, anim.MovePrefix + anim.AnimPrefix );
        }

        IEnumerator IdleCar( CharacterSheet character, CharacterAnim anim )
        {
            yield return PlayAnimationLoop( anim.Player, anim.IdlePrefix + anim.GetAnimPrefix( character ) );
        }

        IEnumerator IdleCar( CarAnim anim )
        {
            yield return PlayAnimationLoop( anim.Player, anim.IdlePrefix + anim.AnimPrefix );
        }


        /// <summary>
        /// Shows the player, looks the name up in _table and ends at once if the table has no such
        /// animation. Otherwise it drops the current animation and any pending loop before starting
        /// the new loop, then waits on the player's WaitForCurrentChange for that animation.
        /// </summary>
        IEnumerator PlayAnimationLoop( CharacterAnimPlayer player, string anim )
        {
            player.SafeSetGameobjectActive( true );
            MsAnimation msAnim = _table.GetAnim( anim );
            if ( msAnim == null ) yield break;

            OrientedMsAnimation oMsAnim = msAnim.GetOrientedAnim( string.Empty, true );

            player.ClearCurrent();

            player.CancelLoop();
            player.Loop( oMsAnim, false );
            yield return player.WaitForCurrentChange( oMsAnim );
        }

        /// <summary>
        /// Same steps as PlayAnimationLoop but plays once; a framesCount of 0 or less leaves the
        /// animation uncapped.
        /// </summary>
        IEnumerator PlayAnimationOnce( CharacterAnimPlayer player, string anim, int framesCount = 0 )
        {
            player.SafeSetGameobjectActive( true );
            MsAnimation msAnim = _table.GetAnim( anim );
            if ( msAnim == null ) yield break;

            OrientedMsAnimation oMsAnim = msAnim.GetOrientedAnim( string.Empty, true );

            player.ClearCurrent();

            player.CancelLoop();
            player.PlayOnce( oMsAnim, false );

            if ( framesCount > 0 )
            {
                player.LimiteFrames( framesCount );
            }

            yield return player.WaitForCurrentChange( oMsAnim );
        }

        /// <summary>
        /// Starts or stops ticking on the driver, every passenger slot and every car part; slots
        /// without a player are skipped.
        /// </summary>
        void ToggleTick( bool toggle )
        {
            ToggleTick( _driver.Player, toggle );
            foreach (CharacterAnim passenger in _passengers)
            {
                ToggleTick( passenger.Player, toggle );
            }
            foreach (CarAnim passenger in _syncAnims)
            {
                ToggleTick( passenger.Player, toggle );
            }
        }

        private void ToggleTick( CharacterAnimPlayer player, bool toggle )
        {
            if ( player != null )
            {
                if ( toggle ) player.InitTick();
                else player.StopTick();
            }
        }

        #region Inner declarations

        /// <summary>
        /// Per-slot settings: the player to animate and the name prefix for each phase. The Drive
        /// prefixes are used only for the driver slot, through DriverAnimation; the plain ones are
        /// used for passengers and car parts.
        /// </summary>
        [Serializable]
        class Anim
        {
            public CharacterAnimPlayer Player;
            public bool IsDriver;
            public bool DisableAfterCarStart;
            public bool DisableAfterCarStop;
            
            public string IdleDrivePrefix = "idleDrive";
            public string MoveDrivePrefix = "moveDrive";
            public string StartDrivetPrefix = "startDrive";
            public string StopDrivePrefix = "stopDrive";
            
            public string IdlePrefix      = "idle";
            public string MovePrefix      = "move";
            public string StartPrefix     = "start";
            public string StopPrefix      = "stop";
        }

        [Serializable]
        class CharacterAnim : Anim
        {
            /// <summary>
            /// Formats AnimPrefix with the character's Prefix, so the default "_{0}" with "p1"
            /// yields "_p1".
            /// </summary>
            public string GetAnimPrefix( CharacterSheet character )
            {
                return string.Format( AnimPrefix, character.Prefix );
            }

            public string AnimPrefix = "_{0}";
        }

        [Serializable]
        class CarAnim : Anim
        {
            /// <summary>
            /// Fixed suffix for a car part, used as is with no formatting.
            /// </summary>
            public string AnimPrefix = "_carBack";
        }

        #endregion
    }
}
