using Rentetor.ValleLia.LevelBuilding;

namespace Rentetor.ValleLia.Bosses.JupiterKing
{
    /// <summary>Picks the general (a boss) that comes with a boss fight.</summary>
    public abstract class GeneralProvider : RentetorScriptableObject
    {
        public abstract BossSheet GetGeneral();
    }
}
