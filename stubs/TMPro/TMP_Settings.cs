// Stand-in for TextMesh Pro's TMP_Settings (not the real package): the project-wide defaults; the host may set the default style sheet.
namespace TMPro
{
    public static class TMP_Settings
    {
        public static TMP_StyleSheet defaultStyleSheet { get; set; }
    }
}
