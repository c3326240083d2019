using System;

namespace Rentetor.ValleLia.Fx
{
    /// <summary>How a weapon's shot is shown: the frames of the attack before the projectile leaves.</summary>
    [Serializable]
    public class PoolableProjectileConfig
    {
        public int framesBeforeFire;
    }
}
