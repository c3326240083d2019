/*
 * Resolves a text link of the form character id, slash, weapon id, optionally followed by
 * pipe-separated mod ids, into a weapon description. It fills one reused context and one reused
 * weapon data object, resetting both on each call, then hands the context to the weapon
 * descriptor.
 */
using Rentetor.Tools;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Descriptions
{
    [CreateAssetMenu(fileName = "WeaponDataContextLinkResolver", menuName = "ValleLia/PlayerRun/Descriptions/WeaponDataContextLinkResolver")]
    public class WeaponDataContextLinkResolver : LinkResolverModule
    {
        [SerializeField] private PartySaveData _playerParty = null;
        [SerializeField] private WeaponsTable _weaponsTable = null;
        [SerializeField] private WeaponDataContextDescriptor _descriptor = null;

        private WeaponDataContext _context = null;
        private PartySaveData.WeaponData _weaponData = null;

        /// <summary>
        /// Created once on first use and reused by every call.
        /// </summary>
        private WeaponDataContext Context => _context ?? (_context = new WeaponDataContext());
        private PartySaveData.WeaponData WeaponData => _weaponData ?? (_weaponData = new PartySaveData.WeaponData());

        public override bool TryGetValue(string link, out Description result)
        {
            string[] identifiers = link.Split('/');

            // Exactly one slash is accepted; a link such as "a/b/c" or one with no slash fails.
            if (identifiers.Length != 2)
            {
                result = null;
                return false;
            }

            string characterId = identifiers[0];
            string weaponId = identifiers[1];

            // Example: "hero/rifle|scope|grip" gives weapon id rifle and mods scope and grip;
            // without a pipe the id is used as is.
            string[] weaponContent = weaponId.Split('|');

            if(weaponContent.Length > 1)
            {
                weaponId = weaponContent[0];
            }

            WeaponSheet sheet = _weaponsTable.GetWeapon(weaponId).Sheet;

            if(sheet == null)
            {
                result = null;
                return false;
            }

            WeaponDataContext context = Context;

            context.ResetElement();
            context.owner = _playerParty.GetCharacter(characterId);
            context.sheet = sheet;
            PartySaveData.WeaponData weaponData = context.weaponData = WeaponData;

            weaponData.ResetElement();
            weaponData.SetSheet(sheet);

            // Starting at one skips the weapon id, so only mod ids are added.
            for (int i = 1; i < weaponContent.Length; i++)
            {
                weaponData.mods.Add(weaponContent[i]);
            }

            bool found = _descriptor.TryGetDescription(context, out var tmp);
            result = tmp;

            return found;
        }
    }
}
