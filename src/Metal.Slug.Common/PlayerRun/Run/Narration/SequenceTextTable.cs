using Rentetor.Tools.Tables;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	/// <summary>
	/// Maps each RegionSequenceSheet asset to its localized text for the sequence UI elements.
	/// </summary>
	public class SequenceTextTable : AssetListTextTable<RegionSequenceSheet>
	{
		 
	}
}
