/*
 * Holds frame animations looked up by id, loaded through Addressables with a character's prefix as
 * the key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>A character's (or a vehicle's) frame animations by id, loaded by its prefix.</summary>
    [CreateAssetMenu(fileName = "CharacterAnimationsTable", menuName = "ValleLia/Characters/CharacterAnimationsTable")]
    public class CharacterAnimationsTable : RentetorScriptableObject
    {
        [SerializeField] private List<MsAnimation> _animations = new List<MsAnimation>();

        /// <summary>
        /// The caller owns the returned handle and releases it through Addressables, as
        /// CharacterList does.
        /// </summary>
        public static AsyncOperationHandle<CharacterAnimationsTable> LoadAsync(string prefix) => Addressables.LoadAssetAsync<CharacterAnimationsTable>(prefix);

        /// <summary>
        /// Returns the first animation with that id, or null when none matches.
        /// </summary>
        public MsAnimation GetAnim(string id) => _animations.Find(a => a.id == id);
    }
}
