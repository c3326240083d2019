using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Attack;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Damage;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Heal;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.ValleLia.TacticMap.Path;
using Rentetor.ValleLia.TacticMap.Props;
using Rentetor.ValleLia.TacticMap.SpecialActions;
using UnityEngine;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 28, 29 and job 24's combat conditions: the combat events the tactic map (not in this project) would raise, from
    /// the host's lines: each is recorded in the game's tactic-map classes, its post-processors run (the units' reactions,
    /// spoken in a bubble), then the dialog conditions are evaluated; the Jupiter King's next phase when Morden falls.
    /// </summary>
    internal partial class Scene
    {
        private const int MedicHeal = 3;

        /// <summary>The speech bubble, Margaret's portrait, the enemies' spawn and the boss's next phase on the mission screen.</summary>
        private FlowPostProcessor BuildCombat(StateController mission)
        {
            Transform t = mission.transform;
            GameObject portrait = Text("MargaretPortrait", t, "(Margaret on the radio)").gameObject;
            portrait.SetActive(false);
            Shared<CharacterNarrationFactory>().Set("_playerParty", Assets.PlayerUnits).Set("_bubble", Text("Speech", t)).Set("_margaretPortrait", portrait);
            Shared<CharacterNarrationReactionTurnEndFlowPostProcessor>().Set("_playerParty", Assets.PlayerUnits);

            // Morden falls while a next phase is due: the Jupiter King rises, and the mission goes on.
            var nextPhase = AddState<ScreenState>("JupiterKingNextPhase").Set("_passThrough", true);
            Branch(nextPhase, mission);
            Node("NextPhase", t).Add<JupiterKingNextPhaseActivator>().Set("_target", nextPhase)
                .Set("_transitions", new List<TransitionView> { Transition<JupiterKingNextPhaseTransition>("JupiterKingNextPhase") })
                .Set("_conditions", new List<FsmCondition> { Shared<JupiterKingNextPhaseCondition>() });
            return Shared<SpawnEnemies>().Set("_enemyParty", Assets.EnemyUnits).Set("_enemies", Content.MissionEnemies)
                .Set("_generalMission", Content.MordenMission).Set("_general", Content.MordenEscape).Set("_vehicleMission", Content.TowerMission)
                .Set("_assistMission", Content.AssistMission).Set("_assist", Content.Assist);
        }

        private IEnumerable<CharacterInstance> Units => Assets.PlayerUnits.AllInstances.Concat(Assets.EnemyUnits.AllInstances);

        /// <summary>The first unit of the character <paramref name="id"/> standing (and not skipped).</summary>
        private CharacterInstance FindUnit(string id, ICollection<CharacterInstance> skipped = null) =>
            Units.FirstOrDefault(u => u.ToString() == id && u.Alive && (skipped == null || !skipped.Contains(u)));

        /// <summary>Runs the post-processors' routines in turn, then evaluates the dialog conditions.</summary>
        private IEnumerator AfterAction(IEnumerable<IEnumerator> routines)
        {
            foreach (IEnumerator routine in routines)
            {
                if (routine != null) yield return routine;
            }
            if (Shared<EvaluateDialogConditionsTransition>().GetPostProcess(out IEnumerator evaluate) && evaluate != null) yield return evaluate;
        }

        private static IEnumerable<IEnumerator> Run<T>(IEnumerable<ContextPostProcessor<T>> postProcessors, T context)
        {
            foreach (ContextPostProcessor<T> postProcessor in postProcessors)
            {
                if (postProcessor.GetPostProcess(context, out IEnumerator routine)) yield return routine;
            }
        }

        /// <summary>`attack UNIT [SLOT] > TARGET DAMAGE[, TARGET [dodges] DAMAGE...][ + PARTNER [SLOT] > ...]`.</summary>
        public string Attack(string text)
        {
            if (!InMission(out string error)) return error;
            var attacks = new List<(CharacterInstance unit, WeaponInstance weapon, List<(string target, int damage, bool dodged)> targets)>();
            foreach (string part in text.Split(" + "))
            {
                string[] sides = part.Split('>', 2);
                if (sides.Length != 2) return "an attack reads: attack UNIT [SLOT] > TARGET DAMAGE";
                string[] words = sides[0].Trim().Split(' ');
                string attackerId = sides[0].Trim();
                CharacterInstance attacker = FindUnit(attackerId);
                WeaponInstance weapon = null;
                if (attacker == null && words.Length > 1 && (attacker = FindUnit(string.Join(' ', words.SkipLast(1)))) != null
                    && !attacker.TryGetWeaponOnSlot(words.Last(), out weapon)) return $"{attacker} has no weapon on a slot {words.Last()}";
                if (attacker == null) return $"no unit {attackerId} standing in the mission";
                using (attacker.PoolWeapons(EWeaponInstanceFilter.All, out List<WeaponInstance> weapons)) weapon ??= weapons.FirstOrDefault();
                if (weapon != null && weapon.CurrentAmmo < weapon.GetValueWithModifiers(Content.AmmoPerAttack)) return $"{attacker}'s {weapon.Sheet.name} has no ammo left";
                var targets = new List<(string, int, bool)>();
                var named = new List<CharacterInstance>();
                foreach (string target in sides[1].Split(','))
                {
                    string[] parts = target.Trim().Split(' ');
                    bool dodged = parts.Length > 2 && parts[^2] == "dodges";
                    string id = string.Join(' ', parts.SkipLast(dodged ? 2 : 1));
                    if (!int.TryParse(parts.Last(), out int damage) || damage < 0) return $"no damage in \"{target.Trim()}\"";
                    CharacterInstance unit = FindUnit(id, named);
                    if (unit == null && Prop(id) == null) return FindUnit(id) == null ? $"no target {id} standing in the mission" : $"fewer units {id} standing in the mission than named";
                    named.Add(unit);
                    targets.Add((id, damage, dodged));
                }
                attacks.Add((attacker, weapon, targets));
            }

            AttackContext main = null;
            foreach ((CharacterInstance unit, WeaponInstance weapon, List<(string target, int damage, bool dodged)> targets) in attacks)
            {
                if (weapon != null) weapon.CurrentAmmo -= weapon.GetValueWithModifiers(Content.AmmoPerAttack);
                CharacterInstance first = FindUnit(targets[0].target);
                Node pivot = first != null ? first.CurrentNode : MissionFlow.TacticMap.GetNode(Prop(targets[0].target));
                var attack = new AttackContext(MissionFlow.TacticMap, unit, weapon, pivot, false);
                var hit = new List<CharacterInstance>();
                foreach ((string id, int damage, bool dodged) in targets)
                {
                    CharacterInstance target = FindUnit(id, hit);
                    hit.Add(target);
                    attack.Hit(target, target == null ? Prop(id) : null, damage, dodged);
                }
                if (main == null) main = attack;
                else main.ComplementaryAttacks.Add(attack);
            }
            Shared<UnitsTrackedData>().RecordAttack(main);
            Shared<ObjectivesContext>().Evaluate();
            Flow.StartCoroutine(AfterAction(Run(Content.AttackPostProcessors, main)));
            return null;
        }

        private DestructibleProp Prop(string name) => MissionFlow.TacticMap.GetComponentsInChildren<DestructibleProp>().FirstOrDefault(p => p.name == name && p.CurrentHP > 0);

        /// <summary>`special UNIT ABILITY [> TARGET | > X Y]`: the unit uses one of its abilities on a unit or a tile (a medic heals its target, or itself; a grenade stuns it; the extra coin brings a fallen ally back).</summary>
        public string Special(string text)
        {
            if (!InMission(out string error)) return error;
            string[] sides = text.Split('>', 2);
            string[] words = sides[0].Trim().Split(' ', 2);
            CharacterInstance user = FindUnit(words[0]), target = sides.Length > 1 ? FindUnit(sides[1].Trim()) : null;
            if (user == null) return $"no unit {words[0]} standing in the mission";
            string[] tile = sides.Length > 1 ? sides[1].Trim().Split(' ') : new string[0];
            Node node = target == null && tile.Length == 2 && int.TryParse(tile[0], out int x) && int.TryParse(tile[1], out int y)
                ? MissionFlow.TacticMap.GetNodeByCoordinates(new Vector3Int(x, y, 0)) : null;
            Ability ability = words.Length > 1 ? Shared<AbilitiesTable>().GetAbilityImmediate(words[1]) : null;
            // The unit's abilities, as the party's save holds them (none for an enemy).
            using var owned = PartySaveDataExtensions.PoolAbilities(Assets.Party, Shared<AbilitiesTable>(), user.Sheet, out List<Ability> abilities);
            if (ability == null || !abilities.Contains(ability)) return $"{user} has no ability {(words.Length > 1 ? words[1] : "")}";
            if (ability == Content.ExtraCoin)
            {
                // The extra coin brings a fallen ally back, at full HP.
                target = Assets.PlayerUnits.AllInstances.FirstOrDefault(u => sides.Length > 1 && u.UniqueId == sides[1].Trim() && Shared<CanReviveComputer>().CanRevive(u));
                if (target == null) return $"no fallen ally {(sides.Length > 1 ? sides[1].Trim() : "")} to bring back";
                target.Alive = true;
                target.ChangeHP(target.MaxHP);
                Content.ExtraCoinTarget.SetObject(target);
                // Brought back, the ally has its actions anew: an extra action won through the coin.
                Shared<UnitsTrackedData>().RecordBonusAction(target, ability);
            }
            if (sides.Length > 1 && target == null && node == null) return $"no unit or tile {sides[1].Trim()} in the mission";
            if (node == null) target ??= user;
            if (ability.name.StartsWith("Medic") && target != null) Shared<HealManager>().Heal(target, MedicHeal);
            // A grade acts as the first of its chain: a Grenade II or III stuns and throws as the Grenade does.
            Ability kind = Shared<AbilityDependencyChainsTable>().TryGetDependencyChain(ability, out DependencyChain chain) ? chain.Abilities[0] : ability;
            if (target != null && Content.AbilityStatuses.TryGetValue(kind, out Status status))
            {
                target.SetStatus(status, true);
                Shared<UnitsTrackedData>().RecordStatus(user, target, status, EStatusTransaction.Applied);
            }
            if (kind == Content.Blast && target != null && target != user) Blast(user, target);
            Shared<AbilitySpecialActionsTable>().TryGetValue(ability, out SpecialActionProxy action);
            Shared<AbilityUsesCount>().UseAbility(user, ability, action);
            var context = new SAContext { ability = ability, user = user, tacticMap = MissionFlow.TacticMap, targetNode = node ?? target.CurrentNode, selectedSpecialAction = action };
            Flow.StartCoroutine(AfterAction(Run(new SpecialActionPostProcessor[] { Shared<CharacterNarrationReactionSAPostProcessor>() }, context)));
            return null;
        }

        /// <summary>The blast throws <paramref name="target"/> a tile back, away from <paramref name="user"/>, when that tile is on the map and free: a special action's move.</summary>
        private void Blast(CharacterInstance user, CharacterInstance target)
        {
            Vector3Int from = user.CurrentNode.Coordinates, at = target.CurrentNode.Coordinates;
            int dx = at.x - from.x, dy = at.y - from.y;
            Node node = MissionFlow.TacticMap.GetNodeByCoordinates(Mathf.Abs(dx) >= Mathf.Abs(dy)
                ? new Vector3Int(at.x + System.Math.Sign(dx), at.y, 0) : new Vector3Int(at.x, at.y + System.Math.Sign(dy), 0));
            if (node == null || Units.Any(u => u.Alive && u.CurrentNode == node)) return;
            target.transform.position = node.Position;
            target.CurrentNode = node;
            Shared<UnitsTrackedData>().RecordSpecialActionMove(target, 1);
        }

        /// <summary>`move UNIT X Y`: the unit goes to the tile (X, Y) (an enemy moved onto a mine is recorded).</summary>
        public string Move(string unitId, string x, string y)
        {
            if (!InMission(out string error)) return error;
            CharacterInstance unit = FindUnit(unitId);
            if (unit == null) return $"no unit {unitId} standing in the mission";
            Node node = int.TryParse(x, out int column) && int.TryParse(y, out int row) ? MissionFlow.TacticMap.GetNodeByCoordinates(new Vector3Int(column, row, 0)) : null;
            if (node == null) return $"no tile {x} {y} on the map";
            if (Units.Any(u => u.Alive && u.CurrentNode == node)) return $"the tile {x} {y} is taken";
            unit.transform.position = node.Position;
            unit.CurrentNode = node;
            if (Assets.EnemyUnits.IsInParty(unit) && MissionFlow.TacticMap.TryFindPropModule(node, out LandMine _)) Shared<UnitsTrackedData>().RecordEnemyMovedInMine();
            Flow.StartCoroutine(AfterAction(Run(Content.PathPostProcessors, new PathContext(MissionFlow.TacticMap, unit, node))));
            return null;
        }
    }
}
