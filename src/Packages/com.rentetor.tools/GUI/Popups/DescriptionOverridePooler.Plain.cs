using System;

namespace Rentetor.Tools.GUI.Popups
{
    /// <summary>
    /// A <see cref="DescriptionOverridePooler{TContext, TItem, TPooler}"/> over a plain pooler of its item views, showing the
    /// object of a <see cref="Description{T}"/> of its kind.
    /// </summary>
    public abstract class DescriptionOverridePooler<TContext, TItem> : DescriptionOverridePooler<TContext, TItem, DescriptionOverridePooler<TContext, TItem>.ItemPooler>
        where TItem : UnityEngine.Behaviour, IUIControllerItem<TContext>
    {
        [Serializable]
        public class ItemPooler : BehaviourPooler<TItem>
        {
            public ItemPooler(int initialCount) : base(initialCount) { }
        }

        protected override bool TryProcess(DescriptionPopup popup, Description description, out TContext context)
        {
            bool ofKind = description is Description<TContext>;
            context = ofKind ? ((Description<TContext>)description).context : default;
            return ofKind;
        }
    }
}
