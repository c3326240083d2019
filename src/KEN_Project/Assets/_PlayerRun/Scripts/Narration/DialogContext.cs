/*
 * Holds playback state for the dialog now being shown: the dialog, the index of the next line and
 * a skip flag. These fields are not serialized, so they live only in memory. Set resets the state
 * before assigning. MarkLineAsRead advances the index, and HasNextLine stops at the end or after
 * Skip. MarkDialogAsRead records the dialog's id in every save and then clears the state.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = "TransmissionDialogContext" , menuName = "ValleLia/PlayerRun/Narration/TransmissionDialogContext")]
	internal class DialogContext : RentetorScriptableObject
	{
		[SerializeField] protected List<NarrationSaveData> _saves = null;
		
		[System.NonSerialized] private Dialog	_dialog;
		[System.NonSerialized] private int		_currentLine;
		[System.NonSerialized] private bool		_skipped;

		internal bool		HasDialog		=> _dialog != null;
		internal bool		HasNextLine		=> !_skipped && _dialog != null && _currentLine < _dialog.entries.Count;
		internal string	DialogId		=> _dialog?.uniqueId;
		internal bool		Skipped			=> _skipped;
		internal DialogEntry CurrentLine	=> _dialog?.entries?.SafeGetWithDefault(_currentLine);

		/// <summary>
		/// Adds each speaker id once, skipping nulls.
		/// </summary>
		internal void FillInterlocutors(List<string> interloculors)
		{
			if(!HasDialog) return;
			foreach (DialogEntry entry in _dialog.entries)
			{
				interloculors.AddNotNullNoDuplicate(entry.interlocutorId);
			}
		}

		internal void Set(Dialog dialog)
		{
			Clear();
			_dialog = dialog;
		}

		internal virtual void Clear()
		{
			_dialog = null;
			_currentLine = 0;
			_skipped = false;
		}

		internal virtual void MarkLineAsRead() => _currentLine++;

		internal virtual void MarkDialogAsRead()
		{
			// With no dialog set, the id passed to the saves is null.
			string id = _dialog?.uniqueId;
			foreach(NarrationSaveData save in _saves)
			{
				save.MarkDialogAsRead(id);
			}
			Clear();
		}

		internal void Skip() => _skipped = true;
	}
}
