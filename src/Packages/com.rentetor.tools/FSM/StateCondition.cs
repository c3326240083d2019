using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.FSM
{
    /// <summary>A scene's check of the flow's conditions before it acts (a click on an entry...).</summary>
    public class StateCondition : MonoBehaviour
    {
        [SerializeField] private List<FsmCondition> _conditions = new List<FsmCondition>();

        public bool TryCheckCondition() => FsmCondition.All(_conditions);
    }
}
