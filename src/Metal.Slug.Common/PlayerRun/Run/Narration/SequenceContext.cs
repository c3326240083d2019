using System;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	[Serializable]
	public class SequenceContext : IUpdateable, IUpdateable<Action>
	{
		public RegionSequenceSheet sheet;

		/// <summary>
		/// currentStep / maxStep drives the step bar; stepDescriptionIndex picks the description
		/// table.
		/// </summary>
		public int currentStep = 1;
		public int maxStep = 3;
		public int stepDescriptionIndex = 1;

		public void RegisterUpdateCallback(Action action, bool toggle)
		{
		}
	}

	public class SequenceReference: Reference<SequenceContext>
	{
		private void ForceUpdate()
		{
			InvokeOnChanged();
		}
	}
}
