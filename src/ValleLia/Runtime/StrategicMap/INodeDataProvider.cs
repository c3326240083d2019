namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>A spawn context that gives a node's data (its type, its configuration) for the region's spawn.</summary>
    public interface INodeDataProvider<T>
    {
        bool TryGetData(StrategicMapNode node, out T data);
    }
}
