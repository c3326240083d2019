using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>A prop's part that takes damage (a tent, a tower...): its HP out of its max HP; at 0 the prop is destroyed.</summary>
    public class DestructibleProp : PropModule
    {
        [SerializeField] private int _maxHP = 10;
        [SerializeField] private int _currentHP = 10;

        public int MaxHP => _maxHP;
        public int CurrentHP => _currentHP;

        /// <summary>Takes <paramref name="damage"/>; true when it destroys the prop.</summary>
        public bool TakeDamage(int damage)
        {
            if (_currentHP <= 0) return false;
            _currentHP = Mathf.Max(0, _currentHP - damage);
            return _currentHP == 0;
        }
    }
}
