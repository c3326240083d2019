/*
 * Serializable containers for weighting weapon mods: a dictionary from mod sheet to an integer,
 * the pair type it serializes through, and a distribution that bundles that table with a min/max
 * weight range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [Serializable]
    public class WeaponModDistributionTable : SerializedDictionary<WeaponModSheet, int, WeaponModPair> 
    {
        public WeaponModDistributionTable() {}

        public WeaponModDistributionTable(IDictionary<WeaponModSheet, int> dictionary) : base(dictionary) { }
    }

    [Serializable]
    public class WeaponModPair : Pair<WeaponModSheet, int>
    {
    }

    [Serializable]
    public class WeaponModDistribution
    {
        /// <summary>
        /// Defaults to the range (100, 200), held in a value reference.
        /// </summary>
        public Vector2IntValueRef minMaxWeight = new Vector2IntValueRef(new Vector2Int(100, 200));
        public WeaponModDistributionTable Table = new WeaponModDistributionTable();
    }
}
