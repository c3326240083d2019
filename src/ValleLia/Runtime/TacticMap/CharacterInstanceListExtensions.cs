/*
 * Lookups over a list of units: the unit with a given sheet, the units whose sheet is in a list,
 * and the nodes the units stand on. The sheet lookups skip null entries.
 */
using Rentetor.Tools;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Pathfinding;

namespace Rentetor.ValleLia.TacticMap
{
    public static class CharacterInstanceListExtensions
    {
        public static bool TryGetUnitBySheet(this List<CharacterInstance> units, CharacterSheet sheet, out CharacterInstance unit)
        {
            // Find returns the first match, so when two units share a sheet, the one earlier in
            // the list is returned.
            unit = units.Find(u => u != null && u.Sheet == sheet);
            return unit != null;
        }

        /// <summary>The units whose sheet is among <paramref name="sheets"/>.</summary>
        public static PoolableList<CharacterInstance> PoolPlayersWithSheets(this List<CharacterInstance> units, List<CharacterSheet> sheets, ref List<CharacterInstance> found) =>
            PoolableList<CharacterInstance>.Pool(units.FindAll(u => u != null && sheets.Contains(u.Sheet)), out found);

        /// <summary>The nodes the units stand on.</summary>
        public static void FillNodes(this List<CharacterInstance> units, List<Node> nodes)
        {
            // Appends to nodes without clearing it, so call with an empty list for just these
            // units. Two units on one node add that node twice.
            foreach (CharacterInstance unit in units)
            {
                if (unit.CurrentNode != null) nodes.Add(unit.CurrentNode);
            }
        }
    }
}
