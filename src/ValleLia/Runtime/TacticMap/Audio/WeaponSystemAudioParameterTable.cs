using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Audio
{
    /// <summary>The sound parameters of each weapon system, set on the sounds its weapons make.</summary>
    [CreateAssetMenu(fileName = "WeaponSystemAudioParameterTable", menuName = "ValleLia/TacticMap/Audio/WeaponSystemAudioParameterTable")]
    public class WeaponSystemAudioParameterTable : RentetorScriptableObject
    {
        [Serializable]
        private class Entry
        {
            public WeaponSystem system;
            public string parameter;
            public float value;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public void Fill(WeaponSystem system, Dictionary<string, float> parameters)
        {
            foreach (Entry entry in _entries)
            {
                if (entry.system == system) parameters[entry.parameter] = entry.value;
            }
        }
    }
}
