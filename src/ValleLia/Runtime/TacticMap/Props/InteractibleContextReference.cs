using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>The last interaction with a prop of the map.</summary>
    [CreateAssetMenu(fileName = "InteractibleContextReference", menuName = "ValleLia/TacticMap/InteractibleContextReference")]
    public class InteractibleContextReference : Reference<InteractibleContext>
    {
    }
}
