namespace Rentetor
{
    /// <summary>The kind of an item of a <see cref="Description"/>.</summary>
    public enum EItemType
    {
        Text,
        Space,
        WeaponPreview,
    }
}
