using System;
using UnityEngine.Localization.Metadata;

namespace Rentetor.Tools.Localization
{
    /// <summary>Metadata of a localization key naming who or what the line belongs to (a speaker...).</summary>
    [Serializable]
    public class IdTag : IMetadata
    {
        public string id;
    }
}
