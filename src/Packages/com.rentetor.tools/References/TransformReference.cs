/*
 * A concrete asset type for Reference<Transform>, which the editor can create from its Create
 * menu.
 */
using UnityEngine;

namespace Rentetor.Tools.References
{
    [CreateAssetMenu(fileName = "TransformReference", menuName = "Rentetor/References/TransformReference")]
    public class TransformReference : Reference<Transform>
    {
    }
}
