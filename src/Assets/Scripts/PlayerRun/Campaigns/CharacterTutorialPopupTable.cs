/*
 * Asset table that pairs character sheets with tutorial popup assets, created from the editor's
 * asset menu; all its behaviour comes from AssetTable.
 */
using UnityEngine;
using Rentetor.Tools.Tables.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.Tutorials;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "CharacterTutorialPopupTable.asset", menuName = "MetalSlug/Tutorials/CharacterTutorialPopupTable")]
    public class CharacterTutorialPopupTable : AssetTable<Rentetor.ValleLia.Characters.CharacterSheet, Rentetor.Tools.Tutorials.TutorialPopupAsset>
    {
    }
}
