namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>A spawn context that sets the nodes up once its region's computers have run.</summary>
    public interface ISpawnSetupNode<in TContext>
    {
        void SetupNodes(TContext context);
    }
}
