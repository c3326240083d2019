using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using UnityEngine;

namespace Rentetor.ValleLia.Weapons
{
    /// <summary>
    /// A weapon's asset: its id, name, system, own abilities, area of effect and the base values of its characteristics (ammo, damage...).
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponSheet", menuName = "ValleLia/Weapons/WeaponSheet")]
    public class WeaponSheet : RentetorScriptableObject
    {
        [SerializeField] private string _displayName;
        [SerializeField] private WeaponSystem _system;
        [SerializeField] private CharacteristicValues _characteristics = new CharacteristicValues();
        [SerializeField] private List<Ability> _abilities = new List<Ability>();
        [SerializeField] private Modifiers _modifiers = new Modifiers();
        [SerializeField] private AoEPatron _aoe;

        public string UniqueId => name;
        public string DisplayName => string.IsNullOrEmpty(_displayName) ? name : _displayName;
        public WeaponSystem System => _system;
        public AoEPatron Aoe => _aoe;

        public int GetValue(Characteristic characteristic, Modifiers modifiers = null)
        {
            return _characteristics.GetValue(characteristic, modifiers);
        }

        /// <summary>Adds the weapon's own modifiers to <paramref name="modifiers"/>, emptied first unless <paramref name="additive"/>.</summary>
        public void SetupModifiers(Modifiers modifiers, bool additive)
        {
            if (!additive) modifiers.ResetElement();
            modifiers.Add(_modifiers);
        }

        public bool HasAbility(Ability ability) => ability != null && _abilities.Contains(ability);

        public void FillAbilities(List<Ability> abilities) => abilities.AddRange(_abilities.FindAll(a => a != null));

        public override string ToString() => UniqueId;
    }
}
