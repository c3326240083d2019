// Stand-in for Unity UI's MaskableGraphic (not the real package): a Graphic that masks can clip; nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
