using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.TacticMap.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>
    /// A unit during a mission (its GameObject sits under the map): its sheet, its HP out of its max HP (the sheet's
    /// health with its modifiers), the XP it gained in the mission, its weapons, the node it stands on, the points it
    /// spent this turn and the animation it plays.
    /// </summary>
    public class CharacterInstance : MonoBehaviour
    {
        private readonly List<WeaponInstance> _weapons = new List<WeaponInstance>();
        private readonly Modifiers _modifiers = new Modifiers();
        private readonly List<Status> _statuses = new List<Status>();
        private Characteristic _health;
        private bool _enemy;
        private int _number;

        public CharacterSheet Sheet { get; private set; }
        public EnemySheet EnemySheet => Sheet as EnemySheet;
        public bool Alive { get; set; } = true;
        public int HP { get; private set; }
        public int MaxHP => Sheet.GetValue(_health, _modifiers);
        public int Xp { get; private set; }
        public Node CurrentNode { get; set; }
        public WeaponInstance EquippedWeapon => _weapons.Count > 0 ? _weapons[0] : null;
        public bool MovementPointConsumed { get; private set; }
        public bool AttackPointConsumed { get; private set; }
        public string CurrentAnimation { get; private set; }

        /// <summary>Sets the unit up at full HP, or as <paramref name="saved"/> left it when given; <paramref name="number"/> units of its character came in before it.</summary>
        public void Init(CharacterSheet sheet, Characteristic health, bool enemy, List<WeaponInstance> weapons, CharacterInstanceData? saved = null, int number = 0)
        {
            Sheet = sheet;
            _number = number;
            _health = health;
            _enemy = enemy;
            _weapons.Clear();
            _weapons.AddRange(weapons);
            _weapons.ForEach(w => w.Owner = this);
            HP = MaxHP;
            if (saved is CharacterInstanceData data && data.characterId == sheet.UniqueId)
            {
                HP = Mathf.Clamp(data.hp, 0, MaxHP);
                Xp = data.xp;
                Alive = data.alive;
            }
        }

        /// <summary>Whether the unit fights on the enemy side.</summary>
        public bool IsEnemy() => _enemy;

        public bool IsPlayer() => !_enemy;

        /// <summary>The unit rises as <paramref name="sheet"/> (a boss's next phase), at full HP.</summary>
        public void SetNextPhase(CharacterSheet sheet)
        {
            Sheet = sheet;
            HP = MaxHP;
            Alive = true;
        }

        /// <summary>Its id on the map: its character's, numbered from the second unit of that character on (`Rebel Soldier 2`).</summary>
        public string UniqueId => _number > 0 ? $"{this} {_number + 1}" : ToString();

        /// <summary>Adds <paramref name="delta"/> HP (within 0 and its max HP); at 0 it falls. True when its HP changed.</summary>
        public bool ChangeHP(int delta)
        {
            int hp = HP;
            HP = Mathf.Clamp(HP + delta, 0, MaxHP);
            if (HP == 0) Alive = false;
            return HP != hp;
        }

        public bool TryGetWeaponOnSlot(string slot, out WeaponInstance weapon) => _weapons.TryFind(w => w.SlotId == slot, out weapon);

        /// <summary>Puts <paramref name="status"/> on the unit, or takes it off.</summary>
        public void SetStatus(Status status, bool applied)
        {
            _statuses.Remove(status);
            if (applied) _statuses.Add(status);
        }

        public int CountStatuses() => _statuses.Count;

        public PoolableList<Status> PoolStatuses(out List<Status> statuses) => PoolableList<Status>.Pool(_statuses, out statuses);

        public PoolableList<WeaponInstance> PoolWeapons(EWeaponInstanceFilter filter, out List<WeaponInstance> weapons)
        {
            PoolableList<WeaponInstance> pool = PoolableList<WeaponInstance>.Pool(out weapons);
            weapons.AddRange(_weapons);
            return pool;
        }

        public void AddXp(int xp) => Xp += xp;

        /// <summary>Adds characteristic modifiers; with <paramref name="clampHp"/>, HP above the new max HP drop to it (and the unit falls at 0).</summary>
        public void AddModifiers(Modifiers modifiers, bool clampHp)
        {
            _modifiers.Add(modifiers);
            if (!clampHp) return;
            HP = Mathf.Clamp(HP, 0, Mathf.Max(0, MaxHP));
            if (HP == 0) Alive = false;
        }

        public void ConsumeMovementPoint() => MovementPointConsumed = true;

        public void ConsumeAttackPoint() => AttackPointConsumed = true;

        /// <summary>A new turn gives the unit its points back.</summary>
        public void ResetPoints() => MovementPointConsumed = AttackPointConsumed = false;

        public IEnumerator PlayAnim(string animation, EDirection direction)
        {
            CurrentAnimation = direction == EDirection.None ? animation : animation + "_" + direction;
            yield return null;
        }

        public IEnumerator PlayHit(EDirection direction, string weaponSuffix) => PlayAnim("Hit" + weaponSuffix, direction);

        public IEnumerator PlayDeath(EDirection direction, string weaponSuffix, ECanRevive canRevive) =>
            PlayAnim((canRevive == ECanRevive.No ? "Death" : "Down") + weaponSuffix, direction);

        public override string ToString() => Sheet == null ? "none" : Sheet.UniqueId;
    }
}
