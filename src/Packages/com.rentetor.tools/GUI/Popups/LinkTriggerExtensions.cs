namespace Rentetor.Tools.GUI.Popups
{
    public static class LinkTriggerExtensions
    {
        /// <summary>Links the trigger (when there is one) to <paramref name="linked"/>'s id, or to nothing.</summary>
        public static void SafeSetLink(this LinkTrigger trigger, IUniqueId linked)
        {
            if (trigger != null) trigger.SetLink(linked?.UniqueId ?? string.Empty);
        }
    }
}
