using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The saved form of a mine: its id and where it stands.</summary>
    [Serializable]
    public struct MinerData
    {
        public string id;
        public Vector3 position;

        public MinerData(MinerInstance mine)
        {
            id = mine.name;
            position = mine.transform.position;
        }
    }
}
