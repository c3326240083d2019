using System;

namespace Rentetor.Tools.IMGUI
{
    /// <summary>While a scope is alive (pooled, then disposed), no admin window is drawn (e.g. out of a bug report's screenshot).</summary>
    public class DeactivateAdminInterfacesScope : IDisposable
    {
        private static int _alive;

        public static bool Deactivated => _alive > 0;

        public static DeactivateAdminInterfacesScope Pool()
        {
            _alive++;
            return StaticPooler<DeactivateAdminInterfacesScope>.Get();
        }

        public void Dispose()
        {
            _alive = Math.Max(0, _alive - 1);
            StaticPooler<DeactivateAdminInterfacesScope>.Free(this);
        }
    }
}
