namespace Rentetor.ValleLia.LevelBuilding
{
    /// <summary>A condition for an enemy to appear in the run (the picked difficulty, the player's kill count...).</summary>
    public abstract class EnemyUnlockCondition : RentetorScriptableObject
    {
        public abstract bool IsValid();
    }
}
