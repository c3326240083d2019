using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.Tools.Tutorials
{
    /// <summary>The tutorial being shown.</summary>
    [CreateAssetMenu(fileName = "TutorialReference", menuName = "Rentetor/Tutorials/TutorialReference")]
    public class TutorialReference : Reference<Tutorial> { }
}
