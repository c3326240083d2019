using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.Tools.GUI
{
    /// <summary>A view of one asset (a reroll...): a <see cref="SelectableUI{TInstance,TReference,TElement}"/> whose instances are assets.</summary>
    public class SelectableAssetUI<TInstance, TReference, TElement> : SelectableUI<TInstance, TReference, TElement>
        where TInstance : ScriptableObject
        where TReference : Reference<TInstance>
        where TElement : SelectableUiElement<TInstance>
    { }
}
