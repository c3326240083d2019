using Rentetor.ValleLia.TacticMap.Props;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>What an attack hit: a unit or a destructible prop, the damage it took (or dodged) and whether it fell.</summary>
    public class Target
    {
        public CharacterInstance Unit { get; }
        public DestructibleProp Destructible { get; }
        public int Damage { get; }
        public bool Dodged { get; }
        public bool Killed { get; }

        public Target(CharacterInstance unit, DestructibleProp destructible, int damage, bool dodged, bool killed)
        {
            Unit = unit;
            Destructible = destructible;
            Damage = damage;
            Dodged = dodged;
            Killed = killed;
        }

        public bool TryGetCharacterTarget(out CharacterInstance unit) => (unit = Unit) != null;

        public CharacterInstance GetCharacterTarget() => Unit;

        public bool IsPlayer() => Unit != null && Unit.IsPlayer();

        public string UniqueId => Unit != null ? Unit.UniqueId : Destructible.name;
    }
}
