namespace Rentetor.ValleLia.LevelBuilding
{
    /// <summary>A condition for a room profile to be used when the tactic map's rooms are built.</summary>
    public abstract class RoomProfileCondition : RentetorScriptableObject
    {
        public abstract bool IsValid();
    }
}
