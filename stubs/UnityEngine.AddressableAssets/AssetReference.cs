// Stand-in for Addressables' AssetReference (not the real package): a serialized asset GUID used as a load key.
using System;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID = string.Empty;

        public object RuntimeKey => m_AssetGUID;
    }

    [Serializable] public class AssetReferenceGameObject : AssetReference { }

    [Serializable] public class AssetReferenceAtlasedSprite : AssetReference { }
}
