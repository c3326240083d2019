/*
 * Turns a weapon context into a tooltip description: a title, a weapon system subtitle, an
 * optional weapon preview, the damage and hits per attack lines, then the weapon's abilities.
 * Characteristic values are computed through the player party save together with the modifier
 * factory, and the abilities through the factory's mod computer. The description is built item by
 * item in that fixed order.
 */
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools;
using Rentetor.ValleLia.TacticMap.Weapons.UI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Descriptions
{
    [CreateAssetMenu(fileName = "WeaponDataContextDescriptor", menuName = "ValleLia/PlayerRun/Descriptions/WeaponDataContextDescriptor")]
    internal class WeaponDataContextDescriptor : ContextualizableDescriptor<WeaponDataContext>
    {
        [SerializeField] private PartySaveData _playerParty = null;
        [SerializeField] private CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory = null;

        /// <summary>
        /// Text placed between the characteristic lines; defaults to a newline.
        /// </summary>
        [SerializeField, TextArea]
        private string _characteristicSeparator = "\n";
        [SerializeField, TextArea]
        private string _abilitySeparator = "\n";


        [SerializeField] protected SFormat _weaponSystemFormat = null;

        [SerializeField] private Characteristic _damage = null;
        [SerializeField] private Characteristic _hitsPerAttack = null;
        [SerializeField] private CharacteristicDescriptor _characteristicDescriptor = null;

        [SerializeField] private AbilityDescriptionsTable _abilitiesDescriptor = null;


        /// <summary>
        /// Always succeeds. Example with the default separator, a damage label Damage at 12 and a
        /// hits label Hits at 3: the characteristics item reads Damage: 12, a newline, then Hits:
        /// 3.
        /// </summary>
        protected override bool TryGetValue(WeaponDataContext contextualizable, out Description<WeaponDataContext> description)
        {
            string name = contextualizable.sheet.DisplayName;
            string weaponSystem = _formatter.Format(contextualizable.sheet.System, _weaponSystemFormat);

            int currentDamage = _playerParty.GetWeaponCharacteristicValue(contextualizable, _damage, _characteristicWeaponModifiersFactory);
            string characteristicDescription = string.Format("{0}: {1}", _characteristicDescriptor.Contextualize(_damage), currentDamage);

            int hitPerAttack = _playerParty.GetWeaponCharacteristicValue(contextualizable, _hitsPerAttack, _characteristicWeaponModifiersFactory);
            characteristicDescription += string.Format("{0}{1}: {2}", _characteristicSeparator, _characteristicDescriptor.Contextualize(_hitsPerAttack), hitPerAttack);

            // Items are appended after this; argument-less items sit between the title and the
            // subtitle and before the abilities block.
            description = new Description<WeaponDataContext>(contextualizable, string.Empty);

            description.AddItem(EItemType.Text, $"<style=Tooltip Title>{name}</style>");
            description.AddItem();
            description.AddItem(EItemType.Text, $"<style=Tooltip SubTitle>{weaponSystem}</style>");

            // The preview needs both a character id and a weapon id, so it is skipped for weapons
            // with no owner.
            if (contextualizable.owner != null)
                description.AddWeaponPreview(contextualizable.owner.UniqueId, contextualizable.sheet.UniqueId);

            description.AddItem(EItemType.Text, characteristicDescription);

            // Abilities go into a pooled list that lives only in this block, so they are turned
            // into text before it ends; the whole abilities block is omitted when the weapon
            // yields none.
            using (var pool = PoolableList<Rentetor.ValleLia.Abilities.Ability>.Pool())
            {
                contextualizable.FillAbilities(_characteristicWeaponModifiersFactory.WeaponModComputer, pool.List);

                if (!pool.List.IsNullOrEmpty())
                {
                    description.AddItem();
                    string abilityDescriptions = _abilitiesDescriptor.Contextualize(pool.List, _abilitySeparator);
                    description.AddItem(EItemType.Text, abilityDescriptions);
                }
            }

            return true;
        }
    }
}
