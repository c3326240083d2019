namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>A status applied to or removed from a unit (by their ids), by whom, and in which turn.</summary>
    public struct SStatusTransaction
    {
        public int turn;
        public string user;
        public string target;
        public string status;
        public EStatusTransaction type;
    }
}
