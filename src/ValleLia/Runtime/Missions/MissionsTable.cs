using System;
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>Every mission of the game, by id.</summary>
    [CreateAssetMenu(fileName = "MissionsTable", menuName = "ValleLia/Missions/MissionsTable")]
    public class MissionsTable : RentetorScriptableObject
    {
        [SerializeField] private List<MissionSheet> _sheets = new List<MissionSheet>();

        public List<MissionSheet> GetAllSheets() => _sheets;

        /// <summary>The missions led by a miniboss, in a pooled list.</summary>
        internal PoolableList<MissionSheet> PoolMiniboss(out List<MissionSheet> minibosses)
        {
            PoolableList<MissionSheet> pool = PoolableList<MissionSheet>.Pool(out minibosses);
            minibosses.AddRange(_sheets.FindAll(s => s != null && s.IsMiniboss));
            return pool;
        }

        public MissionSheet GetSheet(string id) => _sheets.Find(s => s != null && s.UniqueId == id);

        /// <summary>The mission whose id is <paramref name="search"/>, else the first whose id starts with it, else the first that contains it.</summary>
        public bool TryGetBestMatch(string search, out MissionSheet sheet)
        {
            sheet = null;
            if (string.IsNullOrEmpty(search)) return false;
            sheet = GetSheet(search)
                    ?? _sheets.Find(s => s != null && s.UniqueId.StartsWith(search, StringComparison.OrdinalIgnoreCase))
                    ?? _sheets.Find(s => s != null && s.UniqueId.Contains(search, StringComparison.OrdinalIgnoreCase));
            return sheet != null;
        }
    }
}
