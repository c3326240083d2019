using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    /// <summary>Tracks the units provoked into attacking a provoker, by unit.</summary>
    [CreateAssetMenu(fileName = "ProvocationPostProcessor", menuName = "ValleLia/TacticMap/ProvocationPostProcessor")]
    public class ProvocationPostProcessor : RentetorScriptableObject
    {
        private readonly Dictionary<CharacterInstance, CharacterInstance> _provokedBy = new Dictionary<CharacterInstance, CharacterInstance>();

        public ProvocationData Save()
        {
            ProvocationData data = new ProvocationData { provoked = new List<ProvocationData.Entry>(_provokedBy.Count) };
            foreach (KeyValuePair<CharacterInstance, CharacterInstance> pair in _provokedBy)
            {
                data.provoked.Add(new ProvocationData.Entry { unitId = pair.Key.ToString(), provokerId = pair.Value.ToString() });
            }
            return data;
        }
    }
}
