/*
 * Before loading the save's meta data, waits for user engagement when the platform asks for it. It
 * calls EngageUser and yields one frame per try, with no limit on the wait. Platforms that don't
 * need engagement go straight to the load.
 */
using Rentetor.Tools.FSM;
using Seaven;
using System.Collections;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class OpenMenuLoadMetaTransition : TransitionView
	{
        #region Fields
        [SerializeField]
        private PlayerSave _save = default;
        #endregion

        #region Main
        protected override IEnumerator GetRun()
        {
            if (PlatformManager.Instance.GetUserEngagementManager().NeedUserEngagement())
            {
                while (!PlatformManager.Instance.GetUserEngagementManager().UserEngaged())
                {
                    PlatformManager.Instance.GetUserEngagementManager().EngageUser();
                    yield return null;
                }
            }
            
            yield return _save.LoadMeta();
        }
		#endregion
	}
}
