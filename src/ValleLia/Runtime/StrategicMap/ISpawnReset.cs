namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>A spawn context made ready for a region before its computers run.</summary>
    public interface ISpawnReset<in TContext>
    {
        void Reset(TContext context);
    }
}
