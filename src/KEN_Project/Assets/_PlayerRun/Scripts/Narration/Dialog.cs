/*
 * Dialog holds an id and its ordered lines, each tied to a localization shared-table key and a
 * speaker id. FillDialogById reads the rows under uniqueId, including their SpeakerIdTag metadata,
 * into entries. FillTableWithSpeakerId writes each entry's speaker id back as metadata. Both leave
 * entries sorted by key. DialogEntry keeps two obsolete accessors that derive an interlocutor enum
 * and the localized text.
 */
using System;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using UnityEngine;
using UnityEngine.Localization.Tables;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[System.Serializable]
	public class Dialog
	{
		public string					uniqueId;
		public List<DialogEntry>	entries	= new List<DialogEntry>(10);
		
		private void FillDialogById(SharedTableData table)
		{
			TableReference tableReference = table.TableCollectionNameGuid;
			var rows = new List<SharedTableData.SharedTableEntry>();
			table.FillByKey(uniqueId , rows);
			rows.SortByKey();

			SpeakerIdTag	id;
			string localIdAsString;
			DialogEntry entry;
			int i;
			foreach (SharedTableData.SharedTableEntry row in rows)
			{
				row.TryGetIdTag(out localIdAsString , out id);
				
				// Existing entries keep their localization handle; only a non-empty tag replaces
				// their speaker id.
				if(!TryGetEntry(row.Key , out entry , out i))
				{
					entry = new DialogEntry()
					{
							interlocutorId = localIdAsString,
							localized		= new LocalizedStringHandler(tableReference , row.Key), 
					};
					entries.Add(entry);
				}
				else if(!localIdAsString.IsNullOrEmpty())
				{
					entry.interlocutorId = localIdAsString;
				}
			}
			entries.Sort((a , b) => a.localized.GetKey().CompareTo(b.localized.GetKey()));
		}

		private void FillTableWithSpeakerId()
		{
			SharedTableData _;
			SharedTableData.SharedTableEntry entry;
			string value;
			SpeakerIdTag idTag;
			foreach (DialogEntry myEntry in entries)
			{
				if(myEntry?.localized.TryGetSharedEntry(out _ , out entry) ?? false)
				{
					value = myEntry.interlocutorId;
					
					// Existing speaker tags are removed first, so an empty interlocutorId clears
					// the speaker on that row.
					_.RemoveAllSharedMetadata<SpeakerIdTag>(entry);
					
					if(!value.IsNullOrEmpty())
					{
						_.AddIdTag(entry ,value ,out idTag);
					}
					
					_.RentetorSetDirty();
				}
			}
			entries.Sort((a , b) => a.localized.GetKey().CompareTo(b.localized.GetKey()));
		}

		/// <summary>
		/// Linear search by localization key; on a miss, index ends at entries.Count.
		/// </summary>
		private bool TryGetEntry(string key , out DialogEntry entry , out int index)
		{
			for (index = 0 ; index < entries.Count ; index++)
			{
				entry = entries[index];
				if(entry.localized.GetKey() == key) return true;
			}
			entry = null;
			return false;
		}
	}

	[System.Serializable]
	public class DialogEntry
	{
		public string	interlocutorId;
		public LocalizedStringHandler	localized;
		
		[LObsolete("Use interlocutorId instead")]
		public EInterlocutor interlocutor 
		{
			get 
			{
				// Case-insensitive match against one fixed id gives HQ; any other id, null
				// included, gives TeamLeader.
				if(string.Compare("Margaret" , interlocutorId , true) != 0)
					return EInterlocutor.TeamLeader;
					
				return EInterlocutor.HQ;
			}
		}
		[LObsolete("Use localized instead")]
		public string line => localized.GetLocalizedString(false);
	}
}
