using UnityEngine;

namespace Rentetor
{
    /// <summary>Base of the game's ScriptableObject assets (tables, save data, FSM conditions...).</summary>
    public abstract class RentetorScriptableObject : ScriptableObject
    {
    }
}
