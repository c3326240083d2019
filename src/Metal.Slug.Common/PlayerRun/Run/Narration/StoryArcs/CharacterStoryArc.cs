using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = "CharacterStoryArc", menuName = "MetalSlug/PlayerRun/Narration/CharacterStoryArc")]
	public class CharacterStoryArc : RentetorScriptableObject
	{
		[SerializeField] List<ConditionalStoryArcDialog> _entries;
		[SerializeField] Epilogue _epilogue;
		public Epilogue Epilogue => _epilogue;

		/// <summary>
		/// Nothing plays while the entries are empty or the arc is unopened. Priority order is
		/// opener, standard dialog, ending.
		/// </summary>
		internal bool TryGetDialog(out ConditionalStoryArcDialog dialog)
		{
			dialog = null;
			if(_entries.IsNullOrEmpty() || !ArcHasBeenOpened())
			{
				return false;
			}
			
			if(TryGetArcOpener(out dialog) || TryGetStandardDialog(out dialog) || TryGetEnding(out dialog))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The returned holder owns the pooled list; dialogs receives every entry.
		/// </summary>
		public PoolableList<ConditionalStoryArcDialog> Pool(out List<ConditionalStoryArcDialog> dialogs)
		{
			PoolableList<ConditionalStoryArcDialog> holder = PoolableList<ConditionalStoryArcDialog>.Pool(out dialogs);
			Fill(dialogs);
			return holder;
		}

		public void Fill(List<ConditionalStoryArcDialog> dialogs)
		{
			dialogs.AddRange(_entries);
		}

		public bool Contains(SavableDialogCondition condition, out ConditionalStoryArcDialog entry)
		{
			foreach(ConditionalStoryArcDialog value in _entries)
			{
				if(value.condition == condition)
				{
					entry = value;
					return true;
				}
			}

			// A matching epilogue returns true with entry null, so callers must allow a null
			// entry.
			if(condition is CharacterEpilogueCondition && _epilogue == condition)
			{
				entry = null;
				return true;
			}
			
			entry = null;
			return false;
		}

		/// <summary>
		/// The epilogue becomes available only after every entry has been played; with no entries,
		/// it is available at once.
		/// </summary>
		public bool TryGetEpilogue(out Epilogue epilogue)
		{
			foreach(ConditionalStoryArcDialog entry in _entries)
			{
				if(!entry.HasBeenPlayed)
				{
					epilogue = null;
					return false;
				}
			}

			epilogue = _epilogue;
			return epilogue.IsNotNull();
		}

		public bool PlayedEpilogue()
		{
			return _epilogue.IsNotNull() && _epilogue.HasBeenPlayed;
		}

		public void SetPlayedEpilogue(bool played)
		{
			if(_epilogue.IsNotNull())
			{
				_epilogue.SetPlayed(played);
			}
		}

		/// <summary>
		/// An arc without an ArcOpening entry counts as opened. Only the first ArcOpening entry
		/// decides.
		/// </summary>
		bool ArcHasBeenOpened()
		{
			foreach(ConditionalStoryArcDialog entry in _entries)
			{
				if(entry.type == EDialogType.ArcOpening)
				{
					return entry.IsValid || entry.HasBeenPlayed;
				}
			}

			return true;
		}

		bool TryGetArcOpener(out ConditionalStoryArcDialog dialog)
		{
			dialog = null;
			foreach(ConditionalStoryArcDialog entry in _entries)
			{
				if(entry.type == EDialogType.ArcOpening && entry.CanBePlayed())
				{
					dialog = entry;
					return true;
				}
			}

			return false;
		}
		
		bool TryGetStandardDialog(out ConditionalStoryArcDialog dialog)
		{
			foreach(ConditionalStoryArcDialog entry in _entries)
			{
				if(entry.type == EDialogType.Standard && entry.CanBePlayed())
				{
					dialog = entry;
					return true;
				}
			}

			dialog = null;
			return false;
		}

		bool TryGetEnding(out ConditionalStoryArcDialog dialog)
		{
			foreach(ConditionalStoryArcDialog entry in _entries)
			{
				if(entry.type == EDialogType.ArcEnding && entry.CanBePlayed())
				{
					dialog = entry;
					return true;
				}
			}

			dialog = null;
			return false;
		}
	}
}
