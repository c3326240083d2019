using TMPro;

namespace Rentetor.Tools
{
    /// <summary>The game's text component (a TextMesh Pro text).</summary>
    public class RentetorText : TextMeshProUGUI
    {
    }
}
