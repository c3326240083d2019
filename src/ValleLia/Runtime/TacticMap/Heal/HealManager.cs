using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Heal
{
    /// <summary>Heals units, and keeps those healed since the last narration reaction so that a reaction can speak of it.</summary>
    [CreateAssetMenu(fileName = "HealManager", menuName = "ValleLia/TacticMap/HealManager")]
    public class HealManager : RentetorScriptableObject
    {
        private readonly List<CharacterInstance> _narReactHealed = new List<CharacterInstance>();

        /// <summary>Gives <paramref name="unit"/> back up to <paramref name="amount"/> HP; true when it gained some.</summary>
        public bool Heal(CharacterInstance unit, int amount)
        {
            if (!unit.Alive || !unit.ChangeHP(amount)) return false;
            _narReactHealed.Add(unit);
            return true;
        }

        public void NarReactFillHealedCharacters(List<CharacterInstance> units) => units.AddRange(_narReactHealed);

        public void CleanNarReactHealed() => _narReactHealed.Clear();
    }
}
