namespace Rentetor.Tools.GUI
{
    /// <summary>An updateable whose update calls can be held back while a batch of changes is made (see <see cref="LockableUpdateableExtensions"/>).</summary>
    public interface ILockableUpdateable : IUpdateable
    {
        /// <summary>Calls the update callbacks now.</summary>
        void CallUpdateCallback();
    }
}
