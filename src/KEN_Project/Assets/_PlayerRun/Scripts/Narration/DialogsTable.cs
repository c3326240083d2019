/*
 * Stores a serialized list of dialogs that callers read by count and index. Get reads through
 * SafeGetWithDefault rather than the raw indexer.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.Localization.Tables;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[LObsolete("We don't use generic dialogs anymore")]
	[CreateAssetMenu(fileName = "DialogsTable" , menuName = "ValleLia/PlayerRun/Narration/DialogsTable")]
	public class DialogsTable : RentetorScriptableObject
	{
		[SerializeField] private List<Dialog> _dialogs = null;

		internal int Count => _dialogs.Count;
		internal Dialog Get(int i) => _dialogs.SafeGetWithDefault(i);
	}
}
