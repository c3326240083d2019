/*
 * Loads the current character sheet's sprite through Addressables and shows it in a sprite target.
 * Each SetUp releases the previously loaded handle first, and OnDestroy releases the last one, so
 * this view holds at most one handle at a time.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.Tables;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class CharacterSheetSpriteView : CharacterSheetUiElement
    {
        [SerializeField] private CharacterSpriteTable _table;
        [SerializeField] private SpriteTarget _target;
        
        /// <summary>
        /// True while _loadSpriteAsyncOperation holds a handle that has not been released yet;
        /// UnloadSprite releases only when this is set.
        /// </summary>
        private bool _hasLoadSpriteAsyncOperation;
        private AsyncOperationHandle<Sprite> _loadSpriteAsyncOperation;
        
        private void OnDestroy()
        {
            UnloadSprite();
        }

        protected override void SetUp(CharacterSheet sheet)
        {
            UnloadSprite();
            
            if (sheet == null || !_table.TryGetValue(sheet, out AssetReferenceAtlasedSprite asyncSprite))
            {
                _target.SafeSetValue(null);
                return;
            }
            
            _loadSpriteAsyncOperation = Addressables.LoadAssetAsync<Sprite>(asyncSprite.RuntimeKey);
            _hasLoadSpriteAsyncOperation = true;
            // Blocks until the load finishes, so the sprite is assigned within the same SetUp
            // call.
            _loadSpriteAsyncOperation.WaitForCompletion();
            _target.SafeSetValue(_loadSpriteAsyncOperation.Result);
        }

        private void UnloadSprite()
        {
            if (!_hasLoadSpriteAsyncOperation)
            {
                return;
            }
            
            // The target is cleared before the release, so it does not keep showing a sprite whose
            // asset is being released.
            _target.SafeSetValue(null);
            Addressables.Release(_loadSpriteAsyncOperation);
            _hasLoadSpriteAsyncOperation = false;
        }
    }
}
