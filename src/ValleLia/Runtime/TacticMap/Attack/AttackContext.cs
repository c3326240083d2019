/*
 * Records the outcome of one attack and answers questions about it together with its partners'
 * attacks. Hit applies the damage at once and logs a Target. The Pool methods gather the matching
 * targets of this attack and of each attack in ComplementaryAttacks into a pooled list, which the
 * caller disposes, as the using blocks here do, to give it back. The attacks in
 * ComplementaryAttacks are read only for their own targets, not for their own partners.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.TacticMap.Props;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    /// <summary>
    /// An attack on the tactic map: the attacker, its weapon, the node aimed at, the targets hit (the damage each took,
    /// or dodged, and whether it fell) and the synchronised partners' attacks that came with it ("recursive": with them).
    /// </summary>
    public class AttackContext
    {
        private readonly List<Target> _targets = new List<Target>();

        public CharacterInstance Attacker { get; }
        public WeaponInstance Weapon { get; }
        public TacticMapGraph Graph { get; }
        public Node Pivot { get; }
        public bool SpecialAction { get; }
        public List<Target> Targets => _targets;
        public List<AttackContext> ComplementaryAttacks { get; } = new List<AttackContext>();

        public AttackContext(TacticMapGraph graph, CharacterInstance attacker, WeaponInstance weapon, Node pivot, bool specialAction)
        {
            Graph = graph;
            Attacker = attacker;
            Weapon = weapon;
            Pivot = pivot;
            SpecialAction = specialAction;
        }

        /// <summary>The attack reaches a unit or a prop: it takes <paramref name="damage"/>, or dodges it.</summary>
        public Target Hit(CharacterInstance unit, DestructibleProp prop, int damage, bool dodged)
        {
            // A target counts as killed only if it did not dodge. A unit must be alive before the
            // hit, ChangeHP must return true, and the unit must be dead after it, so a unit that
            // was already dead is not killed twice. For a prop, the result of TakeDamage decides.
            bool killed = !dodged && (unit != null ? unit.Alive && unit.ChangeHP(-damage) && !unit.Alive : prop.TakeDamage(damage));
            var target = new Target(unit, prop, damage, dodged, killed);
            _targets.Add(target);
            return target;
        }

        /// <summary>
        /// Hit means not dodged, whatever the damage was.
        /// </summary>
        public PoolableList<Target> PoolTargetsHitRecursive(out List<Target> targets) => PoolTargets(t => !t.Dodged, out targets);

        public PoolableList<Target> PoolTargetsKilledRecursive(out List<Target> targets) => PoolTargets(t => t.Killed, out targets);

        public PoolableList<CharacterInstance> PoolUnitsKilledRecursive(out List<CharacterInstance> units)
        {
            // Only this units pool goes back to the caller. The target list is given back by the
            // using block before the return.
            PoolableList<CharacterInstance> pool = PoolableList<CharacterInstance>.Pool(out units);
            using (PoolTargetsKilledRecursive(out List<Target> targets))
            {
                foreach (Target target in targets) units.AddNotNullNoDuplicate(target.Unit);
            }
            return pool;
        }

        public PoolableList<CharacterInstance> PoolPlayersHitRecursive(CharacterParty party, out List<CharacterInstance> units)
        {
            PoolableList<CharacterInstance> pool = PoolableList<CharacterInstance>.Pool(out units);
            using (PoolTargetsHitRecursive(out List<Target> targets))
            {
                foreach (Target target in targets)
                {
                    // The party picks which side's units are reported. Targets without a unit, or
                    // with a unit outside the party, are left out.
                    if (target.Unit != null && party.AllInstances.Contains(target.Unit)) units.AddNotNullNoDuplicate(target.Unit);
                }
            }
            return pool;
        }

        /// <summary>
        /// Adds up the damage of every undodged target with this unit, so each hit counts. For
        /// example, 4 from this attack and 3 from a partner's attack give 7.
        /// </summary>
        public int GetDamageDoneOnRecursive(CharacterInstance unit)
        {
            int damage = 0;
            using (PoolTargetsHitRecursive(out List<Target> targets))
            {
                foreach (Target target in targets)
                {
                    if (target.Unit == unit) damage += target.Damage;
                }
            }
            return damage;
        }

        private PoolableList<Target> PoolTargets(System.Predicate<Target> match, out List<Target> targets)
        {
            PoolableList<Target> pool = PoolableList<Target>.Pool(out targets);
            // This attack's targets come first, then each partner's targets in list order. No
            // duplicates are removed here.
            targets.AddRange(_targets.FindAll(match));
            foreach (AttackContext attack in ComplementaryAttacks) targets.AddRange(attack._targets.FindAll(match));
            return pool;
        }
    }
}
