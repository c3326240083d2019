using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The saved form of a prop: its id, where it stands and its HP (a destructible one's).</summary>
    [Serializable]
    public struct PropData
    {
        public string id;
        public Vector3 position;
        public int hp;

        public PropData(Prop prop)
        {
            id = prop.name;
            position = prop.transform.position;
            hp = prop.GetComponent<Props.DestructibleProp>()?.CurrentHP ?? 0;
        }
    }
}
