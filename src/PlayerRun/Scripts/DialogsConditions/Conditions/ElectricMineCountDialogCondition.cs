/*
 * Becomes true when the tactic map holds at least _requiredAmount ElectricMine prop modules, a
 * Roll100 with _probability passes, and the trigger limit allows it. The limit resets its list of
 * triggered owners each turn or each mission, depending on _triggerLimit. The owner is always the
 * _nadia sheet and is exposed through ICharacterOwner.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Props;
using Rentetor.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "ElectricMineCountDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/ElectricMineCountDialogCondition")]
    internal class ElectricMineCountDialogCondition : SavableDialogCondition, ICharacterOwner
    {
        private enum ETriggerLimit { OncePerTurn, OncePerMission, None }

        [SerializeField]
        private int _requiredAmount = 5;
        [SerializeField]
        private int _probability = 100;
        [SerializeField]
        private ETriggerLimit _triggerLimit = ETriggerLimit.None;

        [SerializeField]
        private TacticMapFlowManager _flow = null;
        [SerializeField]
        private CharacterSheet _nadia = null;

        /// <summary>
        /// Turn and mission last seen by the limit check; changing either clears
        /// TriggeredCharacters.
        /// </summary>
        private int _turn = 0;
        private Missions.MissionSheet _mission = null;

        private List<CharacterSheet> _triggeredCharacters;
        private List<CharacterSheet> TriggeredCharacters => _triggeredCharacters ??= new List<CharacterSheet>();
        private CharacterSheet Owner { get; set; }

        protected override bool Compute()
        {
            Owner = _nadia;

            // The mine count and the roll come before CheckTriggerLimit, so the limit's reset
            // bookkeeping runs only when both pass.
            if (_flow.TacticMap.CountPropModules<ElectricMine>() >= _requiredAmount && RandomHelper.Roll100(_probability) && CheckTriggerLimit(Owner))
            {
                // The owner is recorded in every limit mode, but only the OncePerTurn and
                // OncePerMission modes read the list.
                TriggeredCharacters.Add(Owner);
                return true;
            }

            return false;
        }

        public CharacterSheet GetOwner()
        {
            return Owner;
        }

        private bool CheckTriggerLimit(CharacterSheet unit)
        {
            switch (_triggerLimit)
            {
                case ETriggerLimit.OncePerTurn:
                    // A turn different from the last one seen clears the list, so each owner
                    // triggers at most once per turn.
                    if (_flow.Turns != _turn)
                    {
                        TriggeredCharacters.Clear();
                        _turn = _flow.Turns;
                    }
                    return !TriggeredCharacters.Contains(unit);

                case ETriggerLimit.OncePerMission:
                    // The first call, or a new mission on the map, starts a fresh list for that
                    // mission.
                    if (_mission.IsNull() || _flow.TacticMap.Mission() != _mission)
                    {
                        _mission = _flow.TacticMap.Mission();
                        TriggeredCharacters.Clear();
                    }
                    return !TriggeredCharacters.Contains(unit);

                // Any unrecognised enum value behaves like None and never limits triggering.
                default:
                case ETriggerLimit.None:
                    return true;
            }
        }
    }
}
