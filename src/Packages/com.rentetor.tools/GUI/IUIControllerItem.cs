namespace Rentetor.Tools.GUI
{
    /// <summary>The view of one item of a <see cref="ListUIController{TItem,TController}"/>.</summary>
    public interface IUIControllerItem<TItem>
    {
        void SetItem(TItem item);
    }
}
