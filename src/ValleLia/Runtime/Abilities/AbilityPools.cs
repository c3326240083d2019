using System;
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// The ability pools of a character: a level up picks some pools (a pool's bonus makes it likelier) and offers one ability from each.
    /// </summary>
    [Serializable]
    public class AbilityPools
    {
        [SerializeField] private List<AbilityPool> _pools = new List<AbilityPool>();
        [SerializeField] private List<int> _overrideLevels = new List<int>();

        public List<AbilityPool> Pools => _pools;

        /// <summary>True for a level whose level up leaves the pools' bonuses as they are.</summary>
        public bool IsOverride(int level) => _overrideLevels.Contains(level);

        /// <summary>
        /// Adds to <paramref name="picks"/> one ability from each of up to <paramref name="poolsToPick"/> different pools; an ability is offered
        /// if it needs at most <paramref name="level"/>, isn't learned, locked or already offered, and its chain allows it.
        /// <paramref name="missingChoices"/> tells fewer pools than asked could offer something.
        /// </summary>
        public void FillChoices(int level, List<Ability> learned, AbilityDependencyChainsTable chains, int poolsToPick,
            Dictionary<AbilityPool, int> bonusPerPool, WeightModifierPerLevel weights, List<Ability> locked,
            List<LevelUpPick> picks, out bool missingChoices)
        {
            using (PoolableList<AbilityPool>.Pool(out List<AbilityPool> candidates))
            using (PoolableList<AbilityPool>.Pool(out List<AbilityPool> usedPools))
            using (PoolableList<AbilityPool.Entry>.Pool(out List<AbilityPool.Entry> entries))
            {
                for (int pick = 0; pick < poolsToPick; pick++)
                {
                    candidates.Clear();
                    foreach (AbilityPool pool in _pools)
                    {
                        if (pool != null && !usedPools.Contains(pool) && FillOffers(pool, level, learned, chains, locked, picks, weights, entries) > 0)
                        {
                            candidates.Add(pool);
                        }
                    }

                    if (candidates.Count == 0)
                    {
                        break;
                    }

                    AbilityPool picked = PickWeighted(candidates, p => PoolWeight(p, bonusPerPool));
                    usedPools.Add(picked);
                    FillOffers(picked, level, learned, chains, locked, picks, weights, entries);
                    LevelUpPick levelUpPick = StaticPooler<LevelUpPick>.Get();
                    levelUpPick.ability = PickWeighted(entries, e => Weight(e, weights)).ability;
                    picks.Add(levelUpPick);
                }

                missingChoices = picks.Count < poolsToPick;
            }
        }

        private static T PickWeighted<T>(List<T> items, Func<T, int> weight)
        {
            int total = 0;
            items.ForEach(item => total += weight(item));
            int roll = Random.Range(0, total);
            foreach (T item in items)
            {
                roll -= weight(item);
                if (roll < 0)
                {
                    return item;
                }
            }

            return items[items.Count - 1];
        }

        private static int PoolWeight(AbilityPool pool, Dictionary<AbilityPool, int> bonusPerPool)
        {
            return 1 + (bonusPerPool != null && bonusPerPool.TryGetValue(pool, out int bonus) ? Math.Max(0, bonus) : 0);
        }

        private static int Weight(AbilityPool.Entry entry, WeightModifierPerLevel weights)
        {
            return weights == null ? entry.weight : weights.GetWeight(entry.level, entry.weight);
        }

        /// <summary>Fills the pool's entries that can be offered and returns their count.</summary>
        private static int FillOffers(AbilityPool pool, int level, List<Ability> learned, AbilityDependencyChainsTable chains,
            List<Ability> locked, List<LevelUpPick> picks, WeightModifierPerLevel weights, List<AbilityPool.Entry> offers)
        {
            offers.Clear();
            foreach (AbilityPool.Entry entry in pool.Entries)
            {
                Ability ability = entry.ability;
                if (ability == null || entry.level > level || learned.Contains(ability) || (locked != null && locked.Contains(ability))
                    || picks.Exists(p => p.ability == ability) || (chains != null && !chains.CanLearn(ability, learned)) || Weight(entry, weights) <= 0)
                {
                    continue;
                }

                offers.Add(entry);
            }

            return offers.Count;
        }
    }
}
