/*
 * A concrete asset type for Reference<RectTransform>, which the editor can create from its Create
 * menu.
 */
using UnityEngine;

namespace Rentetor.Tools.References
{
    [CreateAssetMenu(fileName = "RectTransformReference", menuName = "Rentetor/References/RectTransformReference")]
    public class RectTransformReference : Reference<RectTransform>
    {
    }
}
