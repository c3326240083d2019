// Stand-in for TextMesh Pro's TMP_TextInfo (not the real package): the laid-out text's character count.
namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }
}
