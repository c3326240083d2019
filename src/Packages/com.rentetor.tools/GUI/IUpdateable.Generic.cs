namespace Rentetor.Tools.GUI
{
    /// <summary>An object that calls back its views when it changes.</summary>
    public interface IUpdateable<in T>
    {
        void RegisterUpdateCallback(T callback, bool toggle);
    }
}
