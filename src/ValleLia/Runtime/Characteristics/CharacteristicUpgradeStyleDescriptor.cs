using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Characteristics
{
    /// <summary>
    /// How a change of a characteristic is shown: an upgrade or a downgrade (for some characteristics, such as an attack's
    /// ammo cost, a lower value is the upgrade), and the text style of each.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacteristicUpgradeStyleDescriptor", menuName = "ValleLia/Characteristics/CharacteristicUpgradeStyleDescriptor")]
    public class CharacteristicUpgradeStyleDescriptor : RentetorScriptableObject
    {
        [SerializeField] private List<Characteristic> _lowerIsBetter = new List<Characteristic>();
        [SerializeField] private string _upgradeStyle = "Upgrade";
        [SerializeField] private string _downgradeStyle = "Downgrade";

        /// <summary>True when <paramref name="delta"/> changes the value; <paramref name="isDowngrade"/> when it makes it worse.</summary>
        public bool IsModified(Characteristic characteristic, int delta, out bool isDowngrade)
        {
            isDowngrade = delta != 0 && (delta < 0) != _lowerIsBetter.Contains(characteristic);
            return delta != 0;
        }

        /// <summary>The style of the change; false (no style) when there is none.</summary>
        public bool TryGetStyle(Characteristic characteristic, int delta, out string style)
        {
            style = IsModified(characteristic, delta, out bool isDowngrade) ? isDowngrade ? _downgradeStyle : _upgradeStyle : null;
            return style != null;
        }
    }
}
