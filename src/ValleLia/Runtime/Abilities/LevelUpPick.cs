using Rentetor.Tools;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// One ability offered by a level up.
    /// </summary>
    public class LevelUpPick : IPoolable
    {
        public Ability ability;

        public void Prepare()
        { }

        public void ResetElement() => ability = null;
    }
}
