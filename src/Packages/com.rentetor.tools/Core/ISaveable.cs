namespace Rentetor.Tools
{
    /// <summary>A save part: cleared, written to and read back from a JSON string.</summary>
    public interface ISaveable
    {
        void Clear();
        string Serialize();
        void Deserialize(string json);
    }
}
