using System.Collections.Generic;

namespace Rentetor.Tools.GUI
{
    /// <summary>A list view that can show items given to it instead of its data source's (null: its data source's again).</summary>
    public interface IItemsOverride<TItem>
    {
        void OverrideItems(List<TItem> items);
    }
}
