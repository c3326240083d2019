using System;
using UnityEngine;

namespace Rentetor.Tools.FSM
{
    /// <summary>
    /// Pauses the game's flows: while paused, their states are not updated and no change of state starts. Each
    /// <see cref="Pause"/>(true) is undone by a <see cref="Pause"/>(false).
    /// </summary>
    [CreateAssetMenu(fileName = "FsmPause", menuName = "Rentetor/FSM/FsmPause")]
    public class FsmPause : RentetorScriptableObject
    {
        [NonSerialized] private int _pauses;

        public bool Paused => _pauses > 0;

        public void Pause(bool paused) => _pauses = paused ? _pauses + 1 : Math.Max(0, _pauses - 1);
    }
}
