/*
 * Shows the weapon before and after a mod reward side by side. SetUp splits the reward into owner,
 * weapon sheet, base weapon data and modded weapon data. Set then fills one reusable context per
 * view and hands it to that view.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
	[AddComponentMenu("MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalModRewardWeaponsView))]
    class ArsenalModRewardWeaponsView : ArsenalModRewardUiElement
    {
		[SerializeField]
        private WeaponDataView _baseWeapon;

		[SerializeField]
		private WeaponDataView _moddedWeapon;

		WeaponDataContext _baseContext;
		WeaponDataContext _moddedContext;

		/// <summary>
		/// Each view keeps its own lazily created context, so base and modded data never share an
		/// object.
		/// </summary>
		WeaponDataContext BaseContext => _baseContext ?? (_baseContext = new WeaponDataContext());
		WeaponDataContext ModdedContext => _moddedContext ?? (_moddedContext = new WeaponDataContext());

        protected override void SetUp(ArsenalModReward instance)
        {
            if(instance == null)
            {
                // Passing null contexts here is fine because Set returns on the null weapon data
                // before it touches the context.
                Set(_baseWeapon, null, null, null, null);
                Set(_moddedWeapon, null, null, null, null);
                return;
            }

            var owner = instance.Owner;
            var sheet = instance.WeaponSheet;
            var baseWeaponData = instance.BaseWeaponData;
            var moddedWeaponData = instance.ModdedWeaponData;
            
            Set(_baseWeapon, owner, sheet, baseWeaponData, BaseContext);
            Set(_moddedWeapon, owner, sheet, moddedWeaponData, ModdedContext);
        }

        void Set(WeaponDataView view, Characters.CharacterSheet owner, Weapons.WeaponSheet sheet, PartySaveData.WeaponData weaponData, WeaponDataContext context)
        {
            if(view.IsNull())
                return;
            
            // Weapon data with no id clears the view instead of showing an empty context.
            if(weaponData?.id == null)
            {
                view.SetInstance(null);
                return;
            }

            context.owner = owner;
            context.weaponData = weaponData;
            context.sheet = sheet;
            context.inventoryIndex = -1;
            // The update callback is raised after every field is set and before the view receives
            // the context. The inventory index is always -1 for contexts built here.
            context.CallUpdateCallback();
            view.SetInstance(context);
        }
    }
}
