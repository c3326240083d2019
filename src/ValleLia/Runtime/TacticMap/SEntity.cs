using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>An entity of the tactic map an objective points at (a boss...), or none.</summary>
    public readonly struct SEntity
    {
        public readonly Component entity;

        public SEntity(Component entity) => this.entity = entity;

        public bool isEmpty => entity == null;

        public static implicit operator SEntity(BossInstance boss) => new SEntity(boss);
    }
}
