/*
 * Transition that releases what a tactic map loaded once the map is left. In order, it releases
 * the map factory's dependencies, the character factory's addressables and the character list's
 * animation tables, then clears the path factory. When the flag is set, it finally asks Unity to
 * unload assets no longer referenced.
 */
#region Usings

using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools.FSM;
using UnityEngine;

#endregion

namespace Rentetor.ValleLia.PlayerRun
{
	internal class UnloadTacticMapDependenciesTransition : TransitionView
	{
		[SerializeField] private TacticMapFactory _tacticMapFactory;
		[SerializeField] private CharacterList _characterList;
		[SerializeField] private CharacterInstanceFactory _characterInstanceFactory;
		[SerializeField] private PathFactory _pathFactory;

		/// <summary>
		/// Unloading unused assets scans every loaded asset, so it is optional.
		/// </summary>
		[SerializeField] private bool _unloadUnusedAssets;

		#region TransitionView implementation

		protected override IEnumerator GetRun()
		{
			_tacticMapFactory.ReleaseDependencies();
			_characterInstanceFactory.ReleaseAddressables();
			_characterList.ReleaseAnimationTables();
			_pathFactory.Clear();
			if (_unloadUnusedAssets)
			{
				// This runs after the releases above, so the assets they just let go of can be
				// unloaded in the same pass.
				Resources.UnloadUnusedAssets();
			}

			yield break;
		}

		#endregion
	}
}
