/*
 * Picks and shows one dialog line for the selected mission. Each tag table is tried in order. The
 * first table whose tags yield any dialog from the dialog table is used. Tags are cleared before
 * the next table is tried. With no dialog, a fade-out is started without waiting and the run ends.
 * Otherwise a dialog is chosen at random under the current node's seed, so the same node gives the
 * same pick, and only its first line is set up and played.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.FSM;
using UnityEngine;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.StrategicMap;
using Debug = UnityEngine.Debug;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	internal class MissionDialogTransition : TransitionView
	{
		[SerializeField] private MissionSheetReference				_selectedMission	= null;
		[SerializeField] private StrategicMapContext				_context			= null;
		[SerializeField] private List<MissionNarrationTagsTable>	_tagTables			= null;
		[SerializeField] private MissionDialogByTagTable				_dialogTable			= null;
		[SerializeField] private DialogCharacterController			_controller			= null;

		protected override IEnumerator GetRun()
		{
			using(PoolableList<MissionNarrationTag>.Pool(out var tags))
			using(PoolableList<Dialog>.Pool(out var validDialogs))
			{
				MissionSheet mission = _selectedMission.SafeGetObject();
				
				foreach (MissionNarrationTagsTable tagTable in _tagTables)
				{
					tagTable.FillTags(mission , tags);
					_dialogTable.FillDialogs(tags, validDialogs);

					if(!validDialogs.IsNullOrEmpty()) break;

					tags.Clear();
				}
				
				if(validDialogs.IsNullOrEmpty())
				{
					// Started rather than yielded, so the transition ends without waiting for the
					// fade.
					CoroutineHelper.StartCoroutine(_controller.Fade(false));
					yield break;
				}
				
				using(new RandomScope(_context.CurrentNodeSeed))
				using (PoolableWrapper<string>.Pool())
				{
					Dialog dialog = validDialogs.Random<Dialog>();
					var line = dialog.entries.SafeGet(0);

					Debug.Log($"[{name}] Get random dialog \"{dialog?.uniqueId}\" for the mission \"{mission.Safe()?.name}\"\nTags :\n{tags.Select(t => t.name).Join("\n")}\nValidDialogs :\n{validDialogs.Select(d => d.uniqueId).Join("\n")}\n" , this);
					_controller.Clear();
					yield return _controller.SetupLine(line);
					// Started first so the line plays alongside the fade-in; it is awaited after
					// the fade ends.
					var lineAnim = CoroutineHelper.StartCoroutine(_controller.PlayLine(line));
					yield return _controller.Fade(true);
					yield return lineAnim;
				}
			}
		}
	}
}
