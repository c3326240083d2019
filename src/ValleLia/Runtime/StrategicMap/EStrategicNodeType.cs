namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>What a node of the strategic map is: the region's entry, a mission node, the boss's node.</summary>
    public enum EStrategicNodeType
    {
        None,
        Entry,
        Normal,
        Boss,
    }
}
