/*
 * Lets a description popup show weapon data. Only descriptions typed for a weapon context are
 * accepted, and their context is handed to the pooled controller items; any other description is
 * refused.
 */
using Rentetor.Tools.GUI.Popups;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Tables;
using Rentetor.Tools.GUI;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    [CreateAssetMenu(fileName = "WeaponDataOverridePopup", menuName = "MetalSlug/PlayerRun/WeaponDataOverridePopup")]
    partial class WeaponDataOverridePopup : DescriptionOverridePooler<WeaponDataContext, WeaponDataControllerUIItem, WeaponDataUIPooler>
    {
        protected override bool TryProcess(DescriptionPopup popup, Description description, out WeaponDataContext context)
        {
            context = null;
            if(description is not Description<WeaponDataContext> weaponData)
                return false;

            context = weaponData.context;
            return true;
        }
    }
}
