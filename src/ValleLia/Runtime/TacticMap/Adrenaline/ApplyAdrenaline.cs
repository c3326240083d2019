using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Attack;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Adrenaline
{
    /// <summary>After an attack, each unit that dodged it gains surge (the damage it avoided), kept for the mission.</summary>
    [CreateAssetMenu(fileName = "ApplyAdrenaline", menuName = "ValleLia/TacticMap/AttackPostProcess/ApplyAdrenaline")]
    public class ApplyAdrenaline : AttackPostProcessor
    {
        private readonly Dictionary<CharacterInstance, int> _surges = new Dictionary<CharacterInstance, int>();

        public int GetSurge(CharacterInstance unit) => unit != null && _surges.TryGetValue(unit, out int surge) ? surge : 0;

        protected override bool PostProcess(AttackContext context, out IEnumerator postProcess)
        {
            postProcess = null;
            foreach (CharacterInstance gone in new List<CharacterInstance>(_surges.Keys))
            {
                if (gone == null) _surges.Remove(gone);
            }
            foreach (Target target in context.Targets)
            {
                if (target.Dodged && target.Unit != null) _surges[target.Unit] = GetSurge(target.Unit) + target.Damage;
            }
            return false;
        }
    }
}
