using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Audio
{
    /// <summary>The sound parameters of each weapon system, set on the sounds its weapons make.</summary>
    [CreateAssetMenu(fileName = "WeaponSystemAudioParameterTable", menuName = "ValleLia/TacticMap/Audio/WeaponSystemAudioParameterTable")]
    public class WeaponSystemAudioParameterTable : AudioParameterTable<WeaponSystem>
    {
    }
}
