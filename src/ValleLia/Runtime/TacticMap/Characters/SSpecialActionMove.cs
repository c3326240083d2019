namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>A unit (by its id) moved by a special action, how far, and in which turn.</summary>
    public struct SSpecialActionMove
    {
        public string target;
        public int distanceMoved;
        public int turn;
    }
}
