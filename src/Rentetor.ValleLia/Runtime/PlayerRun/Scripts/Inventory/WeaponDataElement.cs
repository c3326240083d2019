/*
 * Keeps a shared runtime table from each weapon context to the element displaying it, so other
 * code can reach its position, rect or proxy children. Registration follows the selectable's
 * register and unregister calls.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools;
using Rentetor.Tools.Tables;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataElement : WeaponDataUiElement
    {
        [SerializeField] RectTransform _rect;
        [SerializeField] WeaponDataElementTable _table;
        [SerializeField] TransformProxy _proxy;

        private WeaponDataContext _registered;

        public Vector3 Position => _rect.position;
        public RectTransform Rect => _rect;
        public TransformProxy GetProxy(Transform parent = null) => _proxy.CreateChild(parent);
        public void ClearProxy() => _proxy.ClearChildren();
        public WeaponDataContext GetContext() => Current;

        /// <summary>
        /// Registering shows Current and claims its table entry; unregistering passes null, which
        /// drops the entry.
        /// </summary>
        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            if (register)
                SetUp(Current);
            else
                SetUp(null);
        }

        protected override void SetUp(WeaponDataContext instance)
        {
            // Same context again: the entry is written again, since another element may have
            // overwritten it.
            if (ReferenceEquals(_registered, instance))
            {
                if (_registered == null)
                    return;

                _table[_registered] = this;
                return;
            }

            _proxy.Safe()?.ClearChildren();
            // The entry is removed only if it still points to this element, so another element
            // that took over the same context keeps it.
            if (_registered != null && _table.TryGetValue(_registered, out var value) && ReferenceEquals(value, this)) 
            {
                _table.Remove(_registered);
                _registered = null;
            }

            _registered = instance;
            if (_registered == null)
                return;

            _table[_registered] = this;
        }
    }
    [CreateAssetMenu(fileName = "WeaponDataElementTable", menuName = "MetalSlug/PlayerRun/WeaponDataElementTable")]
    partial class WeaponDataElementTable : RuntimeTable<WeaponDataContext, WeaponDataElement> { }
}
