using System;

namespace Rentetor.Attributes.Drawers
{
    /// <summary>Marks a field whose asset is kept inside the owner's asset file (named with <see cref="AssetName"/>); the editor creates and deletes it, calling the named owner methods.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SubassetDrawerAttribute : Attribute
    {
        public string AssetName { get; set; }
        public string OnAfterCreation { get; set; }
        public string OnBeforeDeletion { get; set; }
    }
}
