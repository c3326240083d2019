/*
 * Pairs the name of an area-of-effect asset with the text this table stores for it.
 */
using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>The name and description of each area of effect.</summary>
    [CreateAssetMenu(fileName = "AoEPatronDescriptor", menuName = "ValleLia/Abilities/AoEPatronDescriptor")]
    public class AoEPatronDescriptor : IdValueTable<AoEPatron, string>
    {
        /// <summary>
        /// A null area, or one without a stored text, gives a null description.
        /// </summary>
        public (string Name, string Description) GetDescription(AoEPatron aoe) => (aoe?.name, TryGetValue(aoe, out string text) ? text : null);
    }
}
