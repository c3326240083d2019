using UnityEngine;

namespace Rentetor.Tools.GUI.Popups
{
    /// <summary>
    /// Shows a popup's description through a pooled item view of its object (a weapon's panel...) under its text,
    /// when the description is of an object of its kind.
    /// </summary>
    public abstract class DescriptionOverridePooler<TContext, TItem, TPooler> : DescriptionOverride
        where TItem : Component, IUIControllerItem<TContext>
        where TPooler : Pooler<TItem>
    {
        [SerializeField] private TPooler _pooler;

        /// <summary>Shows <paramref name="description"/> in an item view; false (none shown) when it is not of its kind.</summary>
        public override bool TryShow(DescriptionPopup popup, Description description)
        {
            _pooler.FreeAll();
            if (description == null || !TryProcess(popup, description, out TContext context)) return false;
            _pooler.Get().SetItem(context);
            return true;
        }

        protected abstract bool TryProcess(DescriptionPopup popup, Description description, out TContext context);
    }
}
