/*
 * Fills a purchasable list with arsenal weapon rewards, as a coroutine. Fill resets a shared
 * choice context, loads and forbids each weapon the party has equipped, then draws one reward per
 * slot; the last slot may become ammo instead. A draw takes a newly unlocked weapon if it is
 * loaded. Otherwise it picks candidate party members and draws a random unlocked, non-forbidden
 * weapon they can all use, relaxing to any unlocked non-forbidden weapon if none fits. The context
 * grows with each reward, so later draws skip earlier weapons.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    [CreateAssetMenu(fileName = nameof(FillArsenalEntries), menuName = "MetalSlug/PlayerRun/Arsenal/" + nameof(FillArsenalEntries))]
    internal class FillArsenalEntries : RentetorScriptableObject
    {
        [SerializeField] WeaponsTable _weaponsPool = default;
        [SerializeField] WeaponSheetPredicate _weaponUnlockedPredicate = default;
        [SerializeField] WeaponSlotsConstraints _weaponSlotsConstraints = default;
        [SerializeField] PartySaveData _playerParty = default;
        [SerializeField] WeaponMasteryTable _weaponMasteryTable = default;
        [SerializeField] AbilitiesTable _abilitiesTable = default;
        [SerializeField] MacroData _macroData = default;

        [Header("Drop Rules")]
        [SerializeField] int _weaponsCount = 5;
        /// <summary>
        /// How many party members are picked as candidates per draw; the drawn weapon must suit all
        /// of them.
        /// </summary>
        [SerializeField] int _minimumValidRecipientsForReward = 1;
        /// <summary>
        /// Until this many distinct players have received a usable reward, candidates are drawn
        /// from players not yet served.
        /// </summary>
        [SerializeField] int _minimumDistinctValidRecipients = 2;
        /// <summary>
        /// Percent chance, rolled only on the last slot, that the slot becomes an ammo reward.
        /// </summary>
        [SerializeField, Range(0, 100)] int _ammoDropProbability = 15;

        RewardChoiceContext _context;
        RewardChoiceContext Context => _context ?? (_context = new RewardChoiceContext());

        internal IEnumerator Fill(ArsenalWeaponRewardList purchaseableEntries, int weaponsCount)
        {
            if (weaponsCount <= 0)
            {
                weaponsCount = _weaponsCount;
            }
            // Entries are appended to the given list; it is not cleared here.
            ResetContext(purchaseableEntries);

            yield return FillAllPlayerWeapons(Context);

            // Pick
            for (int i = 0; i < weaponsCount; i++)
            {
                // Example: with 5 slots, slots 0 to 3 always draw weapons and slot 4 is ammo on a
                // successful roll (15% by default); the break just ends the last iteration.
                if (i == weaponsCount-1 && RandomHelper.Roll100(_ammoDropProbability)) 
                {
                    purchaseableEntries.Add(new ArsenalWeaponReward(null));// ammo item
                    break; // no need to continue;
                }

                // A draw that finds no weapon adds nothing, so the list can end up shorter than
                // weaponsCount.
                yield return DrawWeapon(Context);
            }
            yield return null; // Warm up
        }

        void ResetContext(ArsenalWeaponRewardList purchaseableEntries)
        {
            Context.Reset();

            Context.rewards = purchaseableEntries;
            Context.weaponMastery = _weaponMasteryTable;
            Context.party = _playerParty;
            Context.abilitiesTable = _abilitiesTable;
            _playerParty.FillPlayerCharacters(Context.players);
        }

        IEnumerator FillAllPlayerWeapons(RewardChoiceContext context)
        {
            PoolableList<string> allIds = PoolableList<string>.Pool();

            int partySize =_playerParty.Count;
            for (int i = 0; i < partySize; i++)
            {
                int weaponSlots = _weaponSlotsConstraints.SlotsCount;
                for (int j = 0; j < weaponSlots; j++)
                {
                    string slotId = _weaponSlotsConstraints.SlotId(j);
                    string weaponId = _playerParty.GetWeaponId(i, slotId);
                    if (weaponId.IsNullOrEmpty() || allIds.List.Contains(weaponId)) continue;

                    // Load weapon cause we'll need his information so that we can exclude it
                    WeaponsTable.AsyncLoadWeapon loadWeapon = _weaponsPool.GetWeapon(weaponId);
                    yield return loadWeapon;
                    // One more frame is waited after the load before its sheet is read.
                    yield return null;// warm up

                    // A weapon equipped in several slots or by several characters is listed once.
                    context.forbiddenWeapons.AddNotNullNoDuplicate(loadWeapon.Sheet);
                }
            }

            allIds.Free();
        }

        IEnumerator DrawWeapon(RewardChoiceContext context)
        {
            // A newly unlocked weapon is offered first, with no recipient check, but only if its
            // sheet is available immediately; otherwise the normal draw runs.
            if (_macroData.TryGetNewlyUnlockedWeapon(out string newlyUnlockedWeaponId))
            {
                WeaponSheet instant = _weaponsPool.GetWeaponImmediate(newlyUnlockedWeaponId);
                if (instant.IsNotNull())
                {
                    using (PoolableList<CharacterSheet>.Pool(out List<CharacterSheet> candidateRecipients))
                    {
                        ArsenalWeaponReward newUnlockWeaponReward = new ArsenalWeaponReward(instant);
                        // The candidate list is empty here, so recipients gain nobody.
                        Context.AddReward(newUnlockWeaponReward, candidateRecipients);
                    }

                    yield break;
                }
            }

            using (PoolableList<CharacterSheet>.Pool(out List<CharacterSheet> candidateRecipients))
            {
                // Candidates are chosen before the draw so the exclusion test can require that
                // each of them can use the weapon.
                FillCandidates(context, candidateRecipients);

                bool ExcludePredicate(WeaponSheet w)
                {
                    return (_weaponUnlockedPredicate.Predicate(w) == false) || (!Context.IsValid(w, candidateRecipients));
                }

                using (PoolableWrapper<WeaponSheet> pick = PoolableWrapper<WeaponSheet>.Pool())
                {
                    // The result comes back through the pooled wrapper, since an iterator method
                    // cannot return a value or take out parameters.
                    yield return Draw(ExcludePredicate, pick);

                    if (pick.value.IsNotNull())
                    {
                        ArsenalWeaponReward entry = new ArsenalWeaponReward(pick.value);
                        Context.AddReward(entry, candidateRecipients);
                    }
                }
            }
        }

        IEnumerator Draw(System.Predicate<WeaponSheet> exclusionPredicate, PoolableWrapper<WeaponSheet> pick)
        {
            WeaponsTable.AsyncLoadWeapon loadRandom = _weaponsPool.GetRandomWeaponPredicate(exclusionPredicate);
            yield return loadRandom;

            // Fallback when the strict draw finds nothing: only locked weapons and weapons already
            // forbidden are excluded, so candidate usability is dropped.
            if(loadRandom == null || loadRandom.Sheet.IsNull())
            {
                bool ForbiddenPredicate(WeaponSheet w)
                {
                    return (_weaponUnlockedPredicate.Predicate(w) == false) || Context.forbiddenWeapons.Contains(w);
                }

                loadRandom = _weaponsPool.GetRandomWeaponPredicate(ForbiddenPredicate);
            }

            yield return loadRandom;

            pick.value = loadRandom.Sheet;
        }

        /// <summary>
        /// Example: with players A, B and C, recipients {A} and a minimum of 2 distinct recipients,
        /// recipients neither match the players nor reach 2, so A and the current candidates are
        /// excluded and B or C is picked. Once recipients reach 2 or match the players, any player
        /// not yet a candidate can be picked.
        /// </summary>
        void FillCandidates(RewardChoiceContext context, List<CharacterSheet> candidateRecipients)
        {
            // Pick candidates
            for (int i = 0; i < _minimumValidRecipientsForReward; i++)
            {
                CharacterSheet picked;
                if (context.recipients.Identical(context.players))
                {
                    picked = context.players.RandomExcluding(candidateRecipients);
                }
                else if (context.recipients.Count >= _minimumDistinctValidRecipients)
                {
                    picked = context.players.RandomExcluding(candidateRecipients);
                }
                else
                {
                    using (PoolableList<CharacterSheet>.Pool(out List<CharacterSheet> except))
                    {
                        except.AddRangeNotNullNoDuplicate(context.recipients);
                        except.AddRangeNotNullNoDuplicate(candidateRecipients);
                        picked = context.players.RandomExcluding(except);
                    }
                }
                candidateRecipients.AddNotNullNoDuplicate(picked);
            }
        }

        class RewardChoiceContext
        {
            public List<WeaponSheet> forbiddenWeapons = new List<WeaponSheet>(100);
            public List<CharacterSheet> players = new List<CharacterSheet>(5);
            public List<CharacterSheet> recipients = new List<CharacterSheet>(5);

            public ArsenalWeaponRewardList rewards;
            public WeaponMasteryTable weaponMastery;
            public PartySaveData party;
            public AbilitiesTable abilitiesTable;

            /// <summary>
            /// A weapon is invalid if it is already forbidden. With no mandatory recipients it is
            /// valid; otherwise every recipient, with the abilities the party gives them, must be
            /// able to use it according to the mastery table.
            /// </summary>
            public bool IsValid(WeaponSheet weapon, List<CharacterSheet> mandatoryValidRecipients)
            {
                if (forbiddenWeapons.Contains(weapon))
                {
                    return false;
                }

                if (mandatoryValidRecipients.IsNullOrEmpty())
                {
                    return true;
                }

                using (PoolableList<Ability> abilities = PoolableList<Ability>.Pool())
                {
                    foreach (CharacterSheet recipient in mandatoryValidRecipients)
                    {
                        // Cleared per recipient so one character's abilities never count for the
                        // next.
                        abilities.List.Clear();
                        party.FillAbilities(recipient, abilitiesTable, abilities.List);
                        if (weaponMastery.CanUse(weapon, recipient, abilities.List) == false) return false;
                    }
                }
                return true;
            }

            public void AddReward(ArsenalWeaponReward reward, List<CharacterSheet> validRecipients)
            {
                forbiddenWeapons.AddNotNullNoDuplicate(reward?.Sheet);
                rewards.Add(reward);
                // Recording who can use this reward steers FillCandidates toward other players.
                recipients.AddRangeNotNullNoDuplicate(validRecipients);
            }

            /// <summary>
            /// Only the lists are cleared; the other fields are overwritten by ResetContext.
            /// </summary>
            public void Reset()
            {
                forbiddenWeapons.Clear();
                players.Clear();
                recipients.Clear();
            }
        }
    }
}
