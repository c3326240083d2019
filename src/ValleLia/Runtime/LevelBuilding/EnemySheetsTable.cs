/*
 * Holds every enemy sheet and hands them out through a pooled list that PoolableList.Pool builds
 * from the stored sheets.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.LevelBuilding
{
    /// <summary>Every enemy of the game.</summary>
    [CreateAssetMenu(fileName = "EnemySheetsTable", menuName = "ValleLia/LevelBuilding/EnemySheetsTable")]
    public class EnemySheetsTable : RentetorScriptableObject
    {
        [SerializeField] private List<EnemySheet> _sheets = new List<EnemySheet>();

        /// <summary>
        /// Callers get the list through out, alongside the returned pool handle.
        /// </summary>
        public PoolableList<EnemySheet> PoolSheets(out List<EnemySheet> sheets) => PoolableList<EnemySheet>.Pool(_sheets, out sheets);
    }
}
