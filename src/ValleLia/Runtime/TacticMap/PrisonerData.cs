using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The saved form of a prisoner: its id, its sheet and where it stands.</summary>
    [Serializable]
    public struct PrisonerData
    {
        public string id;
        public string sheetId;
        public Vector3 position;

        public PrisonerData(PrisonerInstance prisoner)
        {
            id = prisoner.name;
            sheetId = prisoner.Sheet != null ? prisoner.Sheet.name : null;
            position = prisoner.transform.position;
        }
    }
}
