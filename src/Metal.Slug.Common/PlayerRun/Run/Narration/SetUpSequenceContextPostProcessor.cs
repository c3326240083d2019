using System.Collections;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	internal class SetUpSequenceContextFlowPostProcessor : FlowPostProcessor
	{
		[SerializeField] FullRunData _data;

		/// <summary>
		/// Always returns true, so postProcess is handed over on every call.
		/// </summary>
		protected override bool PostProcess(out IEnumerator postProcess)
		{
			postProcess = SetUp();
			return true;
		}

		IEnumerator SetUp()
		{
			return null;
		}
	}
}
