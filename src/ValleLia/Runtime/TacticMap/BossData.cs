using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The saved form of the mission's boss, if it has one: its id (its current phase's) and where it stands.</summary>
    [Serializable]
    public struct BossData
    {
        public bool hasBoss;
        public string id;
        public Vector3 position;

        public BossData(BossInstance boss)
        {
            hasBoss = boss != null;
            id = hasBoss ? boss.UniqueId : null;
            position = hasBoss ? boss.transform.position : Vector3.zero;
        }
    }
}
