namespace Rentetor.Tools.GUI.Popups
{
    /// <summary>Shows a popup's description of an object of its kind through a view of that object.</summary>
    public abstract class DescriptionOverride : RentetorScriptableObject
    {
        /// <summary>Shows <paramref name="description"/> (null: hides what it showed); false when it is not of its kind.</summary>
        public abstract bool TryShow(DescriptionPopup popup, Description description);
    }
}
