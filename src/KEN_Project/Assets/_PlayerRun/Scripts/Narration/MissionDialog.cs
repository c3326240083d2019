/*
 * Maps each mission sheet to its list of dialogs through a serialized dictionary. The pair and
 * dictionary are declared as non-generic subclasses so that Unity can serialize them. TryGet reads
 * the mapping.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[System.Serializable]
	public class MissionDialogs
	{
		public List<Dialog> dialogs;
	}

	public class MissionsDialogTable : RentetorScriptableObject
	{
		[System.Serializable] private class MissionDialogPair : Pair<MissionSheet , MissionDialogs>{}
		[System.Serializable] private class SerializedMissionDialogDictionary : SerializedDictionary<MissionSheet , MissionDialogs , MissionDialogPair>{}

		[SerializeField] private SerializedMissionDialogDictionary _entries = null;

		public bool TryGet(MissionSheet mission , out MissionDialogs dialog) => _entries.TryGetValue(mission , out dialog);
	}
}
