using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Inputs;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
	public class SkipDialogController : StateController
	{
		[SerializeField] bool _listenDuringTransition = true;
		[SerializeField] DialogContext _context;
		[SerializeField] InputActionValueRef _skipInput;
		[SerializeField] SkipTime _skipTime;
		
		[SerializeField] PublicStateActivator _exit;
		
		private bool _skipping;
		private InputAction _register;

		private System.Action<InputAction> _onSkipCallback;
		private System.Action<InputAction> OnSkipCallback => _onSkipCallback ??= OnSkipButton;

		protected override void Prepare()
		{
			base.Prepare();
			
			Register(_listenDuringTransition);
			_skipping = false;
		}

		protected override void Activate()
		{
			if(!_skipping)
			{
				Register(toggle: true);
			}
			else
			{
				RequestSkip();
			}
		}

		protected override void Deactivate()
		{
			_skipping = false;
			
			if(!_listenDuringTransition)
			{
				return;
			}

			Register(toggle: false);
			if(_skipTime.IsNotNull())
			{
				_skipTime.NormalMode();
			}
		}

		protected override void CleanUp()
		{
			if(_listenDuringTransition)
			{
				return;
			}
			
			_skipping = false;
			Register(toggle: false);
			if(_skipTime.IsNotNull())
			{
				_skipTime.NormalMode();
			}
		}

		void RequestSkip()
		{
			_skipping = true;
			Register(toggle: false);
			
			if(_skipTime.IsNotNull() && !isActiveAndEnabled)
			{
				_skipTime.FastMode();
			}
			
			if(isActiveAndEnabled && CanRequestNextState())
			{
				RequestNextStateAction.Invoke();
			}

			if(_exit.IsNotNull() && _exit.CanActivate)
			{
				_exit.RequestNextState();
			}
		}

		void Register(bool toggle)
		{
			_skipInput.SafeRegisterPerform(ref _register, OnSkipCallback, toggle);
		}
		
		void OnSkipButton(InputAction inputAction)
		{
			if(_context.IsNotNull() && _context.HasDialog)
			{
				_context.Skip();
			}
			
			if(!isActiveAndEnabled && _skipTime.IsNotNull())
			{
				_skipTime.FastMode();
			}
			
			RequestSkip();
		}
	}
}
