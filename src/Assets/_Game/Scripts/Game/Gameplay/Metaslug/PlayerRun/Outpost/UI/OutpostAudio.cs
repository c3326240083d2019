/*
 * Plays sounds for outpost animations. Awake subscribes one handler to the static onPlayAnim
 * events of SequencedPropAnimation, OutpostCharacter and HQCharacter. Each reported animation is
 * mapped to an audio event id and played on the animating object. The player returned for each
 * object is kept in a dictionary. OnDestroy unsubscribes, stops the bus and every stored player,
 * and clears the dictionary.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TeamSelection;
using Rentetor.Tools.Audio;
using UnityEngine;
using UnityEngine.Serialization;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    public class OutpostAudio : MonoBehaviour
    {
        [SerializeField]
        private AudioPlayer _player;

        [SerializeField]
        private AudioEventList _events;

        [SerializeField]
        private FmodAudioBusHandle _bus;

        private Action<GameObject, string, string> _onAnimAction;
        
        private Dictionary<GameObject, IAudioEventPlayer> _players;

        private Action<GameObject, string, string> OnAnimAction => _onAnimAction ?? (_onAnimAction = OnAnim);

        /// <summary>
        /// Created on first use with room for 100 objects; it maps each animating object to its
        /// latest audio player.
        /// </summary>
        private Dictionary<GameObject, IAudioEventPlayer> Players => _players ?? (_players = new Dictionary<GameObject, IAudioEventPlayer>(100));
        
        private void Awake()
        {
            Register(true);
        }

        private void OnDestroy()
        {
            Register(false);

            _bus.StopAll();
            
            foreach (IAudioEventPlayer player in Players.Values)
            {
                player.Stop();
            }
            
            Players.Clear();
        }

        private void Register(bool toggle)
        {
            if (toggle)
            {
                SequencedPropAnimation.onPlayAnim += OnAnimAction;
                OutpostCharacter.onPlayAnim += OnAnimAction;
                HQCharacter.onPlayAnim += OnAnimAction;
            }
            else
            {
                SequencedPropAnimation.onPlayAnim = null;
                OutpostCharacter.onPlayAnim = null;
                HQCharacter.onPlayAnim = null;
            }
        }

        private void OnAnim(GameObject gameObject, string animTable, string anim)
        {
            if (gameObject.IsNull())
            {
                return;
            }

            // A null or empty table or animation name, which OutpostCharacter sends when it has no
            // animation set, drops the object's stored player from the dictionary.
            if (animTable.IsNullOrEmpty() || anim.IsNullOrEmpty())
            {
                Players.SafeRemove(gameObject);
                return;
            }

            if (_events.IsNotNull() && TryGetAudioEvent(animTable, anim, out AudioEvent audioEvent))
            {
                IAudioEventPlayer player = _player.Play(audioEvent, gameObject.transform);
                // Replaces any earlier player for the object, so only the latest one is stopped in
                // OnDestroy.
                Players[gameObject] = player;
            }
        }
        
        private bool TryGetAudioEvent(string animTable, string anim, out AudioEvent audioEvent)
        {
            // Example: table "HeroCharacterAnimationsTable" with anim "idle" gives the id
            // "Heroidle".
            animTable = animTable.Replace("CharacterAnimationsTable", string.Empty);
            string id = animTable + anim;

            return _events.TryGetById(id, out audioEvent);
        }
    }
}
