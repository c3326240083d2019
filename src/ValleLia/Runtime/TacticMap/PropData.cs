using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The saved form of a prop: its id and where it stands.</summary>
    [Serializable]
    public struct PropData
    {
        public string id;
        public Vector3 position;

        public PropData(Prop prop)
        {
            id = prop.name;
            position = prop.transform.position;
        }
    }
}
