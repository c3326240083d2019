using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The saved form of a prisoner: its id and where it stands.</summary>
    [Serializable]
    public struct PrisonerData
    {
        public string id;
        public Vector3 position;

        public PrisonerData(PrisonerInstance prisoner)
        {
            id = prisoner.name;
            position = prisoner.transform.position;
        }
    }
}
