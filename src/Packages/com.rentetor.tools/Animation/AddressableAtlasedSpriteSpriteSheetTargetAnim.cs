using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

namespace Rentetor.Tools
{
    /// <summary>
    /// A sprite-sheet animation's image whose sprite loads from an addressable atlas once enabled; a screen built from
    /// prefabs holding some (the credits) waits until every load under way has ended.
    /// </summary>
    public class AddressableAtlasedSpriteSpriteSheetTargetAnim : MonoBehaviour
    {
        private static int _loading;
        private bool _counted;

        [SerializeField] private AssetReferenceAtlasedSprite _sprite;
        [SerializeField] private Image _image;

        public static IEnumerator WaitForLoadingComplete()
        {
            while (_loading > 0) yield return null;
        }

        private void OnEnable() => StartCoroutine(Load());

        private void OnDisable() => EndLoading();

        private void EndLoading()
        {
            if (!_counted) return;
            _counted = false;
            _loading--;
        }

        private IEnumerator Load()
        {
            _loading++;
            _counted = true;
            var operation = Addressables.LoadAssetAsync<Sprite>(_sprite.RuntimeKey);
            yield return operation;
            _image.SafeSetSprite(operation.Result);
            EndLoading();
        }
    }
}
