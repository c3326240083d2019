using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Damage
{
    /// <summary>Whether a fallen unit can be brought back: the player's units can, the enemies can't.</summary>
    [CreateAssetMenu(fileName = "CanReviveComputer", menuName = "ValleLia/TacticMap/CanReviveComputer")]
    public class CanReviveComputer : RentetorScriptableObject
    {
        public bool CanRevive(CharacterInstance unit) => unit != null && !unit.Alive && !unit.IsEnemy();
    }
}
