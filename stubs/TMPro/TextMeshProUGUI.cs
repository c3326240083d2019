// Stand-in for TextMesh Pro's TextMeshProUGUI (not the real package): the UI text component.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
