using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>The saved form of a unit in a mission: who it is, whether it stands, its HP, the XP it gained and its node, and whether and when it fell.</summary>
    [Serializable]
    public struct CharacterInstanceData
    {
        public string characterId;
        public bool alive;
        public bool canRevive;
        public int turnOfDeath;
        public int hp;
        public int xp;
        public Vector3Int node;

        public CharacterInstanceData(CharacterInstance unit, bool canRevive, int turnOfDeath)
        {
            characterId = unit.Sheet.Safe()?.UniqueId;
            alive = unit.Alive;
            this.canRevive = canRevive;
            this.turnOfDeath = turnOfDeath;
            hp = unit.HP;
            xp = unit.Xp;
            node = unit.CurrentNode?.Coordinates ?? default;
        }
    }
}
