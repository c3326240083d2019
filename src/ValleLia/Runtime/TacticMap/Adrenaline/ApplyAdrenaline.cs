using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Attack;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Adrenaline
{
    /// <summary>
    /// After an attack, each unit that dodged it gains surge (the damage it avoided). A unit's surge is that of the turn it
    /// dodged in: it holds through that turn's end, and starts again from nothing with a dodge in a later turn.
    /// </summary>
    [CreateAssetMenu(fileName = "ApplyAdrenaline", menuName = "ValleLia/TacticMap/AttackPostProcess/ApplyAdrenaline")]
    public class ApplyAdrenaline : AttackPostProcessor
    {
        [SerializeField] private TacticMapFlowManager _flow;

        private readonly Dictionary<CharacterInstance, (int turn, int surge)> _surges = new Dictionary<CharacterInstance, (int, int)>();

        /// <summary>The unit's surge, in the turn under way or at the end of the turn just played.</summary>
        public int GetSurge(CharacterInstance unit) =>
            unit != null && _surges.TryGetValue(unit, out (int turn, int surge) entry) && entry.turn >= _flow.Turns - 1 ? entry.surge : 0;

        protected override bool PostProcess(AttackContext context, out IEnumerator postProcess)
        {
            postProcess = null;
            foreach (CharacterInstance gone in new List<CharacterInstance>(_surges.Keys))
            {
                if (gone == null) _surges.Remove(gone);
            }
            foreach (Target target in context.Targets)
            {
                if (!target.Dodged || target.Unit == null) continue;
                int surge = _surges.TryGetValue(target.Unit, out (int turn, int surge) entry) && entry.turn == _flow.Turns ? entry.surge : 0;
                _surges[target.Unit] = (_flow.Turns, surge + target.Damage);
            }
            return false;
        }
    }
}
