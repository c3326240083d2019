/*
 * Shows on-screen feedback while the game saves or loads: PlayerSave calls Fade to show a save
 * indicator, and BlackScreen.onLoad or ShowLoading drives a separate loading canvas. Fade-out
 * keeps the indicator visible for at least _minimumDuration after fade-in. Each loading fade first
 * waits on the current save routine. While loading shows, a tick callback cycles the text colour
 * through a gradient.
 */
using System;
using System.Collections;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun {
	public class SaveFeedback : MonoBehaviour {
		[SerializeField] bool _disableRegister;
		[SerializeField] PlayerSave _save;
		[SerializeField] CanvasFade _fade;
		[SerializeField] bool _waitFadeIn;
		[SerializeField] CanvasFade _loadFade;
		[SerializeField] ColorGradientValueRef _loadingTextColorGradient;
		[SerializeField] IntValueRef _loadingTextColorGradientFrameCount;
		[SerializeField] ColorTarget _colorTarget;
		[SerializeField] float _minimumDuration = .5f;

		float FadeInStartTime { get; set; }
		WaitForRentetorCoroutine _saveRoutine;

		bool IsLoading { get; set; }
		Action<bool> _onLoadAction;
		/// <summary>
		/// Cached so the same delegate instance is added to and removed from BlackScreen.onLoad.
		/// </summary>
		Action<bool> OnLoadAction => _onLoadAction ?? (_onLoadAction = OnLoad);

		Action _onTickAction;
		Action OnTickAction => _onTickAction ?? (_onTickAction = OnTick);

		WaitForRentetorCoroutine _loadRoutine;

		void Awake() { Register(true); }
		void OnDestroy() { Register(false); }

		void Register(bool toggle) {
			if (_disableRegister) { return; }

			if (toggle) { _save.SetFeedback(this); }
			else { _save.SetFeedback(null); }

			// Removing first keeps the handler subscribed at most once if Register(true) runs
			// twice.
			BlackScreen.onLoad -= OnLoadAction;
			if (toggle) { BlackScreen.onLoad += OnLoadAction; }
		}

		public IEnumerator Fade(bool fadeIn) {
			_saveRoutine.SafeStopIfRunning();
			if (fadeIn) {
				CancelLoad();
				_loadRoutine = CoroutineHelper.StartCoroutine(Load(false));
				FadeInStartTime = Time.realtimeSinceStartup;
				_saveRoutine = CoroutineHelper.StartCoroutine(_fade.FadeRoutine(fadeIn));
				// With _waitFadeIn unset the caller continues at once while the fade runs on.
				return _waitFadeIn ? _saveRoutine : CoroutineHelper.Null;
			}
			else {
				// Example: with _minimumDuration 0.5 and 0.2 s since fade-in, the indicator holds
				// 0.3 s more; after 0.7 s the wait is 0.
				float elapsedTime = Time.realtimeSinceStartup - FadeInStartTime;
				float waitTime = Mathf.Max(0, _minimumDuration - elapsedTime);
				_saveRoutine = CoroutineHelper.StartCoroutine(_fade.FadeInAndOut(waitTime));
				// A pending load reappears only after the indicator's hold time.
				if (IsLoading) { _loadRoutine = CoroutineHelper.StartCoroutine(WaitAndLoad(waitTime)); }
				return CoroutineHelper.Null;
			}
		}

		public IEnumerator ShowLoading(bool loading) {
			OnLoad(loading);
			return _loadRoutine;
		}

		void OnLoad(bool loading) {
			IsLoading = loading;
			CancelLoad();
			_loadRoutine = CoroutineHelper.StartCoroutine(Load(loading));
		}

		void CancelLoad() {
			_loadRoutine.SafeStopIfRunning();
			Tick.Register(OnTickAction, false);
		}
		IEnumerator Load(bool loading) {
			yield return _saveRoutine;
			// Colour cycling starts before the loading canvas fades in and, when hiding, stops
			// only after it has faded out.
			if (loading) { Tick.Register(OnTickAction, transform); }
			yield return _loadFade.FadeRoutine(loading);
			if (!loading) { Tick.Register(OnTickAction, false); }
		}

		IEnumerator WaitAndLoad(float wait) {
			yield return new RentetorWaitForSeconds(wait);
			yield return Load(true);
		}

		void OnTick() {
			Gradient gradient = _loadingTextColorGradient.SafeGetOrDefault(null);
			if (gradient == null) { return; }

			int frameAmount = _loadingTextColorGradientFrameCount.SafeGetOrDefault();
			// Maps the frame counter onto 0..1, e.g. frame 90 with 60 frames gives 30/60 = 0.5.
			float gradientTime = (float)Tick.CurrentFrame.PositiveModulo(frameAmount) / frameAmount;
			Color color = gradient.Evaluate(gradientTime);
			_colorTarget.SafeSetValueIfChange(color);
		}
	}
}
