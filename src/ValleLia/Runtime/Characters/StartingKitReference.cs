using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>The starting kit shown by a screen.</summary>
    [CreateAssetMenu(fileName = "StartingKitReference", menuName = "ValleLia/Characters/StartingKitReference")]
    public class StartingKitReference : Reference<StartingKit>
    { }
}
