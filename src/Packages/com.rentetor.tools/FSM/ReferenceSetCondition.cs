using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.Tools.FSM
{
    /// <summary>Holds while its reference holds an object (a pick made in a list...).</summary>
    [CreateAssetMenu(fileName = "ReferenceSetCondition", menuName = "Rentetor/FSM/ReferenceSetCondition")]
    public class ReferenceSetCondition : FsmCondition
    {
        [SerializeField] private RentetorScriptableObject _reference;

        /// <summary>
        /// False when the asset set here is not an IReference, or holds no value yet.
        /// </summary>
        public override bool IsValid() => _reference is IReference reference && reference.HasValue;
    }
}
