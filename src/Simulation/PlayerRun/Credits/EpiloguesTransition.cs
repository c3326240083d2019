/*
 * Plays character epilogues at the end of a run. It takes the forced character list if it has
 * entries, otherwise the playable epilogues of the party's players. Epilogues using _kruMusic are
 * moved to the end, then the screen fades in and each epilogue plays. Each one starts its music,
 * marks itself played, loads its illustration through Addressables and shrinks it while its texts
 * show one by one, each waiting for the validate input. The loaded illustration is released before
 * any new load and after each epilogue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Inputs;
using Rentetor.Tools.Localization;
using Rentetor.Tools.References;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.InputSystem;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
	public class PlayEpiloguesTransition : TransitionView
	{
		[SerializeField]
		private PartySaveData							_party				= null;
		[SerializeField]
		private CharacterStoryArcsTable					_storyArcs			= null;
		[SerializeField]
		private CharacterList							_forceEpilogues		= null;
		[Space]
		[SerializeField]
		private CanvasFade								_fade				= null;
		[SerializeField]
		private CanvasFade								_illustrationFade	= null;
		[SerializeField]
		private Image									_illustration		= null;
		[SerializeField]
		private CanvasFade								_textFade			= null;
		[SerializeField]
		private LocalizeStringValueTarget				_text				= null;
		[Space]
		[SerializeField]
		private InputActionValueRef						_validate			= null;
		[Space]
		[SerializeField]
		private AudioPlayer								_audioPlayer		= null;
		[SerializeField]
		private AudioEvent								_kruMusic			= null;
		[SerializeField]
		private float									_originalScale		= 1.5f;
		[SerializeField]
		private float									_targetScale		= 1f;
		[SerializeField]
		private float									_illustrationScaleLerpDuration = 5f;

		/// <summary>
		/// True while _illustrationLoadOperation holds a handle that still has to be released; the
		/// handle is a struct and cannot be tested for null.
		/// </summary>
		private bool									_hasIllustrationLoadOperation;
		private AsyncOperationHandle<Sprite>			_illustrationLoadOperation;

		private Action<InputAction>						_onPerformActionCallback	= null;
		/// <summary>
		/// Cached so registering and unregistering the perform callback use the same delegate.
		/// </summary>
		private Action<InputAction>						OnPerformActionCallback		=> _onPerformActionCallback ?? (_onPerformActionCallback = OnPerformAction);
		private bool									ReceivedInput				{ get; set; }
		private WaitForRentetorCoroutine					ScaleRoutine				{ get; set; }

		protected override IEnumerator GetRun()
		{
			// The pooled epilogue list is given back when the using block ends.
			using(PoolEpilogues(out List<Epilogue> epilogues))
			{
				// With no epilogues, the routine ends before any fade.
				if(epilogues.IsNullOrEmpty())
				{
					yield break;
				}

				yield return _fade.FadeRoutine(true);

				Sort(epilogues);
				foreach(Epilogue epilogue in epilogues)
				{
					yield return Play(epilogue);
				}

				yield return _fade.FadeRoutine(false);
			}
		}

		private PoolableList<Epilogue> PoolEpilogues(out List<Epilogue> epilogues)
		{
			if(_forceEpilogues.IsNull() ||_forceEpilogues.GetValue.IsNullOrEmpty())
			{
				// The player list is only needed to build the epilogues and goes back to its pool
				// on return.
				using(_party.PoolPlayers(out List<CharacterSheet> characters))
				{
					return _storyArcs.PoolPlayableEpilogues(characters, out epilogues);
				}
			}

			PoolableList<Epilogue> pool = PoolableList<Epilogue>.Pool(out epilogues);
			foreach(CharacterSheet character in _forceEpilogues.GetValue)
			{
				if(_storyArcs.TryGetEpilogue(character, out Epilogue epilogue))
				{
					epilogues.Add(epilogue);
				}
			}

			return pool;
		}

		private void Sort(List<Epilogue> epilogues)
		{
			// Iterates the pooled list rather than epilogues, which the loop changes. Each match
			// is removed and appended, which pushes it to the end.
			using(epilogues.Pool(out List<Epilogue> pool))
			{
				foreach(Epilogue epilogue in pool)
				{
					if(epilogue.Music == _kruMusic)
					{
						epilogues.Remove(epilogue);
						epilogues.Add(epilogue);
					}
				}
			}
		}

		private IEnumerator Play(Epilogue epilogue)
		{
			_audioPlayer.PlayMusic(epilogue.Music, true);
			epilogue.SetPlayed(true);

			// Releases any handle left from an earlier epilogue before starting a new load.
			UnloadIllustration();
			_illustrationLoadOperation = Addressables.LoadAssetAsync<Sprite>(epilogue.IllustrationReference.RuntimeKey);
			_hasIllustrationLoadOperation = true;
			// Yielding the handle waits until the sprite load completes.
			yield return _illustrationLoadOperation;

			_illustration.SafeSetSprite(_illustrationLoadOperation.Result);
			// Starts enlarged at _originalScale and scales to _targetScale on a separate
			// coroutine, so the fade and texts run meanwhile. With the defaults, that is 1.5 down
			// to 1 over 5 seconds.
			_illustration.transform.localScale = _originalScale * Vector3.one;
			ScaleRoutine = CoroutineHelper.StartCoroutine(_illustration.transform.LerpScale(_illustrationScaleLerpDuration, _targetScale * Vector3.one));
			yield return _illustrationFade.FadeRoutine(true);
			yield return PlayText(epilogue);

			yield return _illustrationFade.FadeRoutine(false);
			UnloadIllustration();

			// Stops the scale routine if the texts ended before the lerp finished.
			ScaleRoutine.SafeStopIfRunning();
			ScaleRoutine = null;
		}

		private void UnloadIllustration()
		{
			// Skipping here keeps a handle from being released twice.
			if(!_hasIllustrationLoadOperation)
			{
				return;
			}

			_illustration.SafeSetSprite(null);
			_hasIllustrationLoadOperation = false;
			Addressables.Release(_illustrationLoadOperation);
		}

		private IEnumerator PlayText(Epilogue epilogue)
		{
			foreach(LocalizedStringHandler text in epilogue.Texts)
			{
				_text.SafeSetValueIfChange(text);
				yield return _textFade.FadeRoutine(true);
				yield return WaitForInput();
				yield return _textFade.FadeRoutine(false);
			}

			// After the last text fades out, one more input is needed before the illustration
			// fades.
			yield return WaitForInput();
		}

		private void Listen(bool toggle)
		{
			_validate.SafeRegisterPerform(OnPerformActionCallback, toggle);
		}

		private IEnumerator WaitForInput()
		{
			// Input is only listened for while waiting, so presses between waits are ignored. The
			// flag is reset before unregistering so the next wait starts clean.
			Listen(true);
			while(!ReceivedInput)
			{
				yield return null;
			}

			ReceivedInput = false;
			Listen(false);
		}

		private void OnPerformAction(InputAction action)
		{
			ReceivedInput = true;
		}
	}
}
