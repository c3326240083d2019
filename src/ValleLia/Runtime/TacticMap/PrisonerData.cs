using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The saved form of a prisoner: its id, its sheet, where it stands and whether it was rescued.</summary>
    [Serializable]
    public struct PrisonerData
    {
        public string id;
        public string sheetId;
        public bool rescued;
        public Vector3 position;

        public PrisonerData(PrisonerInstance prisoner)
        {
            id = prisoner.name;
            sheetId = prisoner.Sheet != null ? prisoner.Sheet.name : null;
            rescued = prisoner.Rescued;
            position = prisoner.transform.position;
        }
    }
}
