/*
 * Declares the controller item for weapon data views and the serializable pooler that keeps a
 * stock of those items.
 */
using System;
using Rentetor.Tools.GUI;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    partial class WeaponDataControllerUIItem : UIControllerItem<WeaponDataContext, WeaponDataContextReference, WeaponDataUiElement, WeaponDataView>
    {
    }
    [Serializable]
    partial class WeaponDataUIPooler : BehaviourPooler<WeaponDataControllerUIItem>
    {
        public WeaponDataUIPooler(int initialCount) : base(initialCount) { }
    }
}
