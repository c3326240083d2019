// Stand-in for the Seaven platform layer (not the real package): user engagement, the console-like "press to start" sign-in.
namespace Seaven
{
    public class UserEngagementManager
    {
        private bool _engaged;

        /// <summary>Stand-in setting: the platform needs the user to engage before the game goes on (default true).</summary>
        public bool NeedEngagement { get; set; } = true;

        /// <summary>Stand-in: the engagement prompt is open, waiting for the user.</summary>
        public bool Prompting { get; private set; }

        public bool NeedUserEngagement() => NeedEngagement;
        public bool UserEngaged() => _engaged;

        /// <summary>Opens the engagement prompt.</summary>
        public void EngageUser()
        {
            if (!_engaged) Prompting = true;
        }

        /// <summary>Stand-in: the user answers the open prompt and is signed in. False when no prompt is open.</summary>
        public bool Engage()
        {
            if (!Prompting) return false;
            Prompting = false;
            _engaged = true;
            return true;
        }

        /// <summary>Signs the user out and opens the platform's sign-in prompt.</summary>
        public void SwitchUser()
        {
            _engaged = false;
            Prompting = true;
        }
    }
}
