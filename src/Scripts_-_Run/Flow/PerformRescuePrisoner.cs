/*
 * Performs a prisoner rescue on the tactic map in three stages: an optional knife-attack animation
 * and sound from the rescuing unit, the prisoner's rescue animation, and then rewards. GetRun is
 * the flow entry point and resolves the prisoner from the selected node. Run can be called
 * directly with a unit and a prisoner. Rewards go only to prisoners listed in
 * _prisonerThatGiveRewards. They are XP with feedback, optional use of the unit's movement and
 * attack points, a misc record on the tactic map, and coins when the configured amount is
 * positive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Fx;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Pathfinding;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Audio;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using Rentetor.Tools.Localization;
using Rentetor.Tools.References;
using Rentetor.ValleLia.TacticMap.Inspector;
using Rentetor.ValleLia.TacticMap.Props;
using Rentetor.ValleLia.Weapons;
using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using Values;


namespace Rentetor.ValleLia.TacticMap.Flow
{
    public class PerformRescuePrisoner : BasePerformRescuePrisoner
    {
        [SerializeField] private CharacterInstanceReference _selectedCharacter;
        [SerializeField] private NodeReference _selectedNode;
        [SerializeField] private WeaponSystem _knifeSystem;
        [SerializeField] private WeaponFxTable _fxTable;

        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private IntValue _prisonerRescueXP;
        [SerializeField] private BoolValue _consumeActionPoint;
        [SerializeField] private PlayerRun.Purse _purse;
        [SerializeField] private IntValue _prisonerRescueCoins;
        [SerializeField] private PrisonerSheetsTable _prisonerThatGiveRewards;

        [SerializeField] private AudioPlayer _audioPlayer;
        [SerializeField] private AudioEvent _attackSfx;
        [SerializeField] private AudioEvent _teleportationSfx;
        [SerializeField] private AudioEvent _coinsSfx;
        [SerializeField] public CharacterAudioParameterTable _attackerAudio;
        [SerializeField] public CharacterAudioParameterTable _entityAudio;
        [SerializeField] public WeaponSystemAudioParameterTable _weaponAudio;

        [SerializeField] private LocalizedStringHandler _xpFeedback;
        [SerializeField] private LocalizedStringHandler _coinsFeedback;
        [SerializeField] private LocalizeVariableDescription _countDescription;

        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private CharacterSheet _nadia;
        /// <summary>
        /// A unit whose sheet is in this list passes its rescue XP to the _nadia unit instead of
        /// keeping it.
        /// </summary>
        [SerializeField] private List<CharacterSheet> _bots;

        private IntVariable _rewardsCountVar;
        /// <summary>
        /// Created lazily and shared by the XP and coin feedback; its value is rewritten before
        /// each feedback so each one shows its own amount.
        /// </summary>
        private IntVariable RewardsCountVar => _rewardsCountVar ?? (_rewardsCountVar = new IntVariable());

        public override IEnumerator Run(CharacterInstance unit, PrisonerInstance prisoner, bool unitAnims)
        {
            // The animations finish before the reward check, so a prisoner that gives no reward
            // still plays the full rescue.
            yield return Animations(unit, prisoner, unitAnims);

            if (!CanReward(unit, prisoner))
            {
                yield break;
            }

            yield return Reward(unit);
        }

        protected override IEnumerator GetRun()
        {
            Node selectedNode = _selectedNode.SafeGetObject();
            // The selected node is consumed; clearing it stops a later run from reusing a stale
            // selection.
            _selectedNode.SafeSetObject(null);

            // Stops with an error if the node has no prisoner or that prisoner is already rescued,
            // so no prisoner is rescued twice through this path.
            if (_flow.TacticMap.TryFindPrisoner(selectedNode, out PrisonerInstance prisoner) == false ||
                prisoner.Rescued)
            {
                Debug.LogError(
                    $"Can't found an prisoner on the node {selectedNode} for \"{this}\".", this);
                yield break;
            }

            // A prisoner prop on the same node is deactivated before any animation starts.
            if (_flow.TacticMap.TryFindPropModule(selectedNode, out PrisonerProp prisonerProp))
            {
                prisonerProp.DeactivateProp();
            }

            CharacterInstance unit = _selectedCharacter.Object;

            yield return Run(unit, prisoner, true);
        }

        private IEnumerator Animations(CharacterInstance unit, PrisonerInstance prisoner, bool unitAnims)
        {
            if (unitAnims)
            {
                EDirection direction = unit.CurrentNode.DirectionToNotAligned(prisoner.CurrentNode);

                // Started without waiting, so the attack animation plays alongside the sound and
                // the frame wait below.
                unit.PlayAnim(AbilityAnimations.AttackKnife, direction).Start();

                // Audio parameters from the attacker, entity and knife tables are collected into
                // one pooled dictionary, which is passed to the attack sound.
                using (PoolableDictionary<string, float>.Pool(out Dictionary<string, float> audio))
                {
                    _attackerAudio.Fill(unit, audio);
                    _entityAudio.Fill(unit, audio);
                    _weaponAudio.Fill(_knifeSystem, audio);
                    _audioPlayer.Play(_attackSfx, unit.transform, parameters: audio);
                }

                // Waits the projectile's frames-before-fire so the rescue starts after the
                // attack's fire delay; when no config is found, the rescue starts right away.
                if (_fxTable.TryGetProjectileConfig(unit.EquippedWeapon.Sheet, direction,
                        out PoolableProjectileConfig projectileConfig, unit.Sheet))
                {
                    yield return projectileConfig.framesBeforeFire.WaitForFrames();
                }
            }

            yield return RescueAnim(unit, prisoner);
        }

        private IEnumerator RescueAnim(CharacterInstance unit, PrisonerInstance prisoner)
        {
            // The direction points from the prisoner toward the unit, and vertical results become
            // horizontal (Up to Left, Down to Right), so Up and Down never reach prisoner.Rescue.
            EDirection direction = prisoner.CurrentNode.DirectionToNotAligned(unit.CurrentNode);

            if (direction == EDirection.Up)
            {
                direction = EDirection.Left;
            }
            else if (direction == EDirection.Down)
            {
                direction = EDirection.Right;
            }

            yield return prisoner.Rescue(direction, _audioPlayer, _teleportationSfx);
        }

        private IEnumerator Reward(CharacterInstance unit)
        {
            // Waits one frame before granting anything.
            yield return null;

            XpReward(unit);
            RewardsCountVar.Value = _prisonerRescueXP;
            _xpFeedback[_countDescription.SmartKey] = RewardsCountVar;

            yield return CharacterFeedback.Feedback(_xpFeedback, unit);

            // When the flag is set, the rescue uses up both the unit's movement point and its
            // attack point.
            if (_consumeActionPoint.GetValue)
            {
                unit.ConsumeMovementPoint();
                unit.ConsumeAttackPoint();
            }

            _flow.TacticMap.RecordMisc();

            // Coins, their sound and their feedback are all skipped when the configured amount is
            // zero or negative.
            int currentPrisonerCoinsReward = _prisonerRescueCoins.GetValue;

            if (currentPrisonerCoinsReward > 0)
            {
                _purse.AddCoins(currentPrisonerCoinsReward);
                _audioPlayer.Play(_coinsSfx);
                RewardsCountVar.Value = currentPrisonerCoinsReward;
                _coinsFeedback[_countDescription.SmartKey] = RewardsCountVar;
            
                yield return CharacterFeedback.Feedback(_coinsFeedback, unit);
            }
        }

        private void XpReward(CharacterInstance unit)
        {
            CharacterInstance receiver;

            // Example: when a bot rescues a prisoner and the party holds a Nadia instance, she
            // receives the XP; otherwise receiver stays null and no one gains XP.
            if (_bots.Contains(unit.Sheet))
            {
                _playerParty.AllInstances.TryGetUnitBySheet(_nadia, out receiver);
            }
            else
            {
                receiver = unit;
            }

            if (receiver.IsNotNull())
            {
                receiver.AddXp(_prisonerRescueXP);
            }
        }

        private bool CanReward(CharacterInstance unit, PrisonerInstance prisoner)
        {
            // Only the prisoner's sheet decides eligibility.
            return _prisonerThatGiveRewards.Contains(prisoner.Sheet);
        }
    }
}
