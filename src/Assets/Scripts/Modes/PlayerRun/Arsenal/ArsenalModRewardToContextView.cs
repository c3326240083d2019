/*
 * Wraps the current reward's owner, weapon sheet, mod and modded weapon id in one reusable mod
 * context and hands it to a mod context view.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
	[AddComponentMenu("MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalModRewardToContextView))]
    class ArsenalModRewardToContextView : ArsenalModRewardUiElement
    {
		[SerializeField]
        private WeaponModContextUI _view;

        WeaponModContext _context;
        /// <summary>
        /// Created on first use and reused on each SetUp, so the view receives the same context
        /// object refreshed in place.
        /// </summary>
        WeaponModContext Context => _context ?? (_context = new WeaponModContext());

        protected override void SetUp(ArsenalModReward instance)
        {    
            WeaponModContext context = Context;
            var mod = instance?.WeaponMod.Safe();
            if(mod == null)
            {
                _view.SetInstance(null);
            }

            context.Setup(instance?.Owner, instance?.WeaponSheet, mod, instance?.ModdedWeaponData?.id);
            _view.SetInstance(context);
        }
    }    
}
