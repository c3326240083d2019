using System.Collections;
using Rentetor.ValleLia.TacticMap;
using UnityEngine;

namespace Rentetor.ValleLia.SpecialActions
{
    /// <summary>The special action summoning Alice for some turns: the unit it summoned and how long it has been there.</summary>
    [CreateAssetMenu(fileName = "AliceInvocation", menuName = "ValleLia/SpecialActions/AliceInvocation")]
    public class AliceInvocation : RentetorScriptableObject
    {
        [SerializeField] private int _currentDurationInTurns;

        private CharacterInstance _instance;
        private VehicleInstance _vehicle;

        public string UniqueId => name;
        public int CurrentDurationInTurns => _currentDurationInTurns;

        public bool IsInstance(CharacterInstance unit) => unit != null && unit == _instance;

        /// <summary>Alice back from a save, with the vehicle of <paramref name="context"/>, for the turns she has been there.</summary>
        public IEnumerator Restore(SAContext context, int currentDuration)
        {
            _vehicle = context.vehicleTarget;
            _currentDurationInTurns = currentDuration;
            yield break;
        }
    }
}
