// Stand-in for Unity Localization's LocalizationSettings (not the real package): the string database in use (one language).
namespace UnityEngine.Localization.Settings
{
    public static class LocalizationSettings
    {
        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();
    }
}
