namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>An extra action a unit won (by their ids: the unit, the ability that gave it), and its turn.</summary>
    public struct SBonusAction
    {
        public int turn;
        public string unit;
        public string ability;
    }
}
