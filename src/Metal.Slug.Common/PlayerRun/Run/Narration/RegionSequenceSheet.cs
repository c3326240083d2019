using System.Collections.Generic;
using Rentetor.Attributes.Drawers;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[CreateAssetMenu(fileName = "RegionSequenceSheet", menuName = "MetalSlug/PlayerRun/Narration/RegionSequenceSheet")]
	public class RegionSequenceSheet : RentetorScriptableObject
	{
		[SerializeField] private List<RegionSequenceEntry> _sequence;
		[SerializeField] private DialogCondition _completed;
		[SerializeField, SubassetDrawer(AssetName = ".excluded", OnAfterCreation = "OnAfterExcludeCreation")] private MissionPool _excludesPool;
		public void FillRegions(List<RegionSheet> regions)
		{
			foreach(RegionSequenceEntry entry in _sequence)
			{
				regions.Add(entry.Region);
			}
		}

		public void FillAllExcludeMissions(List<MissionSheet> missions)
		{
			_excludesPool.Safe()?.FillMissions(missions);
		}

		/// <summary>
		/// Returns false at the first completed region that differs from the sequence or whose
		/// mission is not completed. next is the entry after the matched prefix, or null past the
		/// end. Example: sequence [A, B, C], completed [A] with A's mission done gives true and
		/// next = B.
		/// </summary>
		public bool ValidateSequence(List<RegionSheet> completedRegions, List<string> completedMissions,
			out RegionSequenceEntry next)
		{
			next = null;
			int step = 0;
			for(; step < completedRegions.Count; step++)
			{
				RegionSheet registeredRegion = completedRegions[step];
				next = _sequence.SafeGetWithDefault(step);
				if(next == null)
				{
					return true;
				}

				if(next.Region != registeredRegion || !completedMissions.Contains(next.Mission.UniqueId))
				{
					return false;
				}
			}

			next = _sequence.SafeGetWithDefault(step);
			return true;
		}

		/// <summary>
		/// failedIndex is the first mismatching position, or -1 when the sequence is valid.
		/// </summary>
		public bool FailedSequence(List<RegionSheet> completedRegions, List<string> completedMissions, out int failedIndex)
		{
			if(ValidateSequence(completedRegions, completedMissions, out RegionSequenceEntry current))
			{
				failedIndex = -1;
				return false;
			}

			// ValidateSequence already found a mismatch inside the sequence, so this loop returns
			// before index passes _sequence.Count.
			for(int index = 0; index < completedRegions.Count; index++)
			{
				RegionSequenceEntry entry = _sequence[index];
				RegionSheet registeredRegion = completedRegions[index];
				if(entry == null || entry.Region != registeredRegion || entry.Mission.IsNull() || !completedMissions.Contains(entry.Mission.UniqueId))
				{
					failedIndex = index;
					return true;
				}
			}

			failedIndex = -1;
			return false;
		}

		/// <summary>
		/// Regions past the completed list are compared with currentRegion. Precedence makes this
		/// (!anyOrder &amp;&amp; region mismatch) || mission missing, so the mission check applies
		/// in both modes.
		/// </summary>
		public bool CheckSequenceCompleted(List<RegionSheet> completedRegions, List<string> completedMissions, RegionSheet currentRegion, bool anyOrder)
		{
			for(int step = 0; step < _sequence.Count; step++)
			{
				RegionSequenceEntry entry = _sequence[step];
				RegionSheet region = completedRegions.SafeGetWithDefault(step) ?? currentRegion;

				if(!anyOrder && entry.Region != region || !completedMissions.Contains(entry.Mission.UniqueId))
				{
					return false;
				}
			}

			return true;
		}

		public bool IsCompleted()
		{
			return _completed.IsValid;
		}

		public bool TryGetIndex(RegionSheet region, out int index)
		{
			for(int step = 0; step < _sequence.Count; step++)
			{
				if(_sequence[step].Region == region)
				{
					index = step;
					return true;
				}
			}

			index = -1;
			return false;
		}

		internal void RandomizeRegionOrder(int seed)
		{
			using(new RandomScope(seed))
			{
				_sequence.Shuffle();
			}
		}

		/// <summary>
		/// Swaps entries into the saved order. Regions absent from the sequence are skipped.
		/// Example: [B, A] with order [A, B] swaps to [A, B]; the second step finds B already in
		/// place.
		/// </summary>
		internal void RestoreRegionOrder(List<RegionSheet> regionOrder)
		{
			for(int step = 0; step < regionOrder.Count; step++)
			{
				RegionSheet region = regionOrder[step];
				RegionSequenceEntry entry = _sequence.SafeGetWithDefault(step);
				if(entry == null || !TryGetIndexOf(region, out int index, out RegionSequenceEntry swap))
				{
					continue;
				}

				_sequence[index] = entry;
				_sequence[step] = swap;
			}
		}

		/// <summary>
		/// Uses the first entry for the region; null when the region is absent or has no mission.
		/// </summary>
		internal string MissionId(RegionSheet region)
		{
			foreach(RegionSequenceEntry entry in _sequence)
			{
				if(entry.Region == region)
				{
					return entry.Mission?.UniqueId;
				}
			}

			return null;
		}

		private bool TryGetIndexOf(RegionSheet region, out int index, out RegionSequenceEntry entry)
		{
			for(index = 0; index < _sequence.Count; index++)
			{
				entry = _sequence[index];
				if(entry.Region == region)
				{
					return true;
				}
			}

			index = -1;
			entry = null;
			return false;
		}

		[System.Serializable]
		public class RegionSequenceEntry
		{
			[SerializeField] private RegionSheet _region;
			[SerializeField] private MissionSheet _mission;
			public RegionSheet Region { get => _region; set => _region = value; }
			public MissionSheet Mission { get => _mission; set => _mission = value; }
		}
	}
}
