/*
 * Finds the projectile settings for a weapon: an entry that matches both the weapon and the user
 * wins, otherwise the weapon's entry that has no user is used.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.Fx
{
    /// <summary>The shot of each weapon (one user's own first, else anyone's).</summary>
    [CreateAssetMenu(fileName = "WeaponFxTable", menuName = "ValleLia/Fx/WeaponFxTable")]
    public class WeaponFxTable : RentetorScriptableObject
    {
        [Serializable]
        private class Entry
        {
            public WeaponSheet weapon;
            public CharacterSheet user;
            public PoolableProjectileConfig projectile;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public bool TryGetProjectileConfig(WeaponSheet weapon, EDirection direction, out PoolableProjectileConfig config, CharacterSheet user = null)
        {
            // When user is null, both searches look for the userless entry, and the direction
            // argument plays no part in the lookup.
            Entry entry = _entries.Find(e => e.weapon == weapon && e.user == user) ?? _entries.Find(e => e.weapon == weapon && e.user == null);
            config = entry?.projectile;
            // A matched entry that has no projectile config still yields false.
            return config != null;
        }
    }
}
