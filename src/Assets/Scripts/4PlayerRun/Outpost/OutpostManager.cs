/*
 * Spawns the outpost object for the region the campaign last completed, and releases it again.
 * LoadAndInstantiateOutpost is a coroutine that resolves the campaign, the last completed region
 * index and the region sheet, maps that region to an Addressables reference and instantiates it.
 * If any of those steps fails, it uses _placeholderRef instead. The operation handle and the
 * spawned object are kept in fields of this asset so that ReleaseOutpost can free the same
 * instance later. A second load is refused until a release clears _outpost.
 */
using System;
using System.Collections;
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    [CreateAssetMenu(fileName = "OutpostManager", menuName = "MetalSlug/PlayerRun/Outpost/OutpostManager")]
    internal class OutpostManager : RentetorScriptableObject
    {
        [Serializable] private class RegionSheetAddressablePair : Pair<RegionSheet, AssetReferenceGameObject> { }
        [Serializable] private class SerializedOutpostAddressableDictionary : SerializedDictionary<RegionSheet, AssetReferenceGameObject, RegionSheetAddressablePair> { }
        [SerializeField] private CampaignRunData _campaignData;
        [SerializeField] private AssetReferenceGameObject _placeholderRef;
        [SerializeField] private SerializedOutpostAddressableDictionary _dictionaryRef;
        private AsyncOperationHandle<GameObject> _outpostInstantiateOperation;
        private GameObject _outpost;

        internal IEnumerator LoadAndInstantiateOutpost(Transform parent = null) {
            if (_outpost != null) {
                Debug.LogError("Outpost alreay loaded");
                yield break;
            }
            // The checks short-circuit in order, so a missing campaign skips the region lookups,
            // and go is then assigned only by the fallback.
            if (!_campaignData.TryGetCampaign(out CampaignSheet campaign)
                || !_campaignData.TryGetLastRegionComplete(out int regionIndex)
                || !campaign.TryGetRegion(regionIndex, out RegionSheet region)
                || !_dictionaryRef.TryGetValue(region, out AssetReferenceGameObject go)) {
                go = _placeholderRef;
            }
            // The instance is placed in local space under parent, with its handle tracked so
            // ReleaseInstance can take it.
            _outpostInstantiateOperation = Addressables.InstantiateAsync(go, parent, false, true);
            yield return _outpostInstantiateOperation;
            // _outpost is set only after the operation finishes, and both the guard above and
            // ReleaseOutpost test this field.
            _outpost = _outpostInstantiateOperation.Result;
        }

        internal void ReleaseOutpost() {
            if (_outpost != null) {
                // Releases through the stored handle rather than the GameObject, which also
                // destroys the instance.
                Addressables.ReleaseInstance(_outpostInstantiateOperation);
                _outpost = null;
            }
        }
    }
}
