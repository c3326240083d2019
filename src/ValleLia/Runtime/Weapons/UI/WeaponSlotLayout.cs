using System;
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Weapons.UI
{
    /// <summary>Where a panel shows a character's weapon slots: a root for each slot id, in order.</summary>
    public class WeaponSlotLayout : MonoBehaviour
    {
        [Serializable]
        public class WeaponSlotRoot : Pair<string, Transform>
        {
            public string Key => key;
            public Transform Value => value;
        }

        [SerializeField] private List<WeaponSlotRoot> _roots = new List<WeaponSlotRoot>();

        public PoolableList<WeaponSlotRoot> PoolRoots(out List<WeaponSlotRoot> roots) => PoolableList<WeaponSlotRoot>.Pool(_roots, out roots);
    }
}
