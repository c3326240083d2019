/*
 * Exposes the weapon context as a localization variable so localized strings can format it. One
 * variable object is reused: it is taken from the localized string if that already holds one,
 * otherwise created. Each SetUp replaces its value.
 */
using Rentetor.Tools.Localization;
using Rentetor.Tools.GUI;

using System.ComponentModel;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    [System.Serializable]
    [DisplayName("Weapon")]
    class WeaponDataVariable : UpdateableVariable<WeaponDataContext>
    {
    }
    class WeaponDataLocalizationVariableView : WeaponDataUiElement
    {
        [SerializeField] LocalizeStringVariable _variable;
        private WeaponDataVariable _persistentVariable;

        WeaponDataVariable PersistentVariable => _persistentVariable ??= _variable.SafeGetVariable<WeaponDataVariable>() ?? new();

        protected override void SetUp(WeaponDataContext context)
        {
            var variable = PersistentVariable;
            variable.Value = context;
            _variable.SafeSetPersistentVariable(variable);
        }

        void OnValueChanged() => SetUp(Current);
    }
}
