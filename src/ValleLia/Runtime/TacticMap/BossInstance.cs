using Rentetor.ValleLia.LevelBuilding;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// The mission's boss on the tactic map. Its GameObject sits under the map's <see cref="TacticMapGraph"/>; its name is
    /// its id. It fights as the unit on its object, whose sheet is the boss's (or its current phase's).
    /// </summary>
    public class BossInstance : MonoBehaviour
    {
        public CharacterInstance Unit => GetComponent<CharacterInstance>();
        public BossSheet Sheet => Unit.Safe()?.Sheet as BossSheet;
        public bool Alive => Unit != null && Unit.Alive;
        public string UniqueId => Unit.Safe()?.UniqueId ?? name;
    }
}
