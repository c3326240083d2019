/*
 * Looks up the icon for the weapon's system and sets the sprite target plus a flag telling whether
 * one was found. A missing context or sheet passes null to the lookup.
 */
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataImageView : WeaponDataUiElement
    {
        [SerializeField] WeaponSystemSpriteTable _iconsTable;
        [SerializeField] SpriteTarget _targetSprite;
        [SerializeField] BoolTarget _hasSprite;

        protected override void SetUp(WeaponDataContext context)
        {
            _iconsTable.TryGetValue(context?.sheet?.System, out var sprite);
            _hasSprite.SafeSetValue(sprite.IsNotNull());
            _targetSprite.SafeSetValue(sprite);
        }
    }
}
