namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>A unit (by its id) moved by a special action, and how far.</summary>
    public struct SSpecialActionMove
    {
        public string target;
        public int distanceMoved;
    }
}
