/*
 * Splits the party's characters into those able and unable to use a weapon sheet, judged by the
 * mastery table against each character's abilities as the party save reports them. Results go to
 * two list controllers, either of which may be unassigned.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using UnityEngine;
using CharacterListUIController = Rentetor.ValleLia.Characters.UI.CharacterSelector;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class WeaponSheetCharactersThatCanUseView : WeaponSheetUiElement
    {
        [SerializeField] private PartySaveData _party = null;
        [SerializeField] private WeaponMasteryTable _weaponMasteryTable = null;
        [SerializeField] private AbilitiesTable _abilitiesTable = null;

        [SerializeField] private CharacterListUIController _canUse = null;
        [SerializeField] private CharacterListUIController _canNotUse = null;

        protected override void SetUp(WeaponSheet sheet)
        {
            CharacterListUIController canUse = _canUse.Safe();
            CharacterListUIController cannotUse = _canNotUse.Safe();

            // A null sheet empties both lists.
            if (sheet == null)
            {
                canUse?.OverrideItems(null);
                cannotUse?.OverrideItems(null);
                return;
            }

            // All four lists are pooled and scoped to this block, including the character list the
            // party save fills.
            using (PoolableList<CharacterSheet>.Pool(out var playerCharacters))
            using (PoolableList<CharacterSheet>.Pool(out var canUseList))
            using (PoolableList<CharacterSheet>.Pool(out var cannotUseList))
            using (PoolableList<Ability>.Pool(out var abilities))
            {
                _party.FillPlayerCharacters(playerCharacters);

                foreach(CharacterSheet character in playerCharacters)
                {
                    // Filled per character using the abilities table.
                    _party.FillAbilities(character, _abilitiesTable, abilities);

                    if (_weaponMasteryTable.CanUse(sheet, character, abilities))
                        canUseList.Add(character);
                    else
                        cannotUseList.Add(character);

                    // The abilities list is shared across the loop, so clearing it keeps one
                    // character's abilities out of the next character's check.
                    abilities.Clear();
                }          

                canUse?.OverrideItems(canUseList);
                cannotUse?.OverrideItems(cannotUseList);
            }
        }
    }
}
