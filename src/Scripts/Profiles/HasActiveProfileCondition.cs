/*
 * FSM condition asset that passes only while the referenced ProfilesData has an active profile,
 * such as one set by creating or selecting a profile.
 */
using UnityEngine;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  [CreateAssetMenu(fileName = "HasActiveProfileCondition", menuName = "MetalSlug/PlayerRun/Profiles/HasActiveProfileCondition")]
  public class HasActiveProfileCondition : FsmCondition
  {
    #region Exposed

    [SerializeField] private ProfilesData _profiles;

    #endregion
    
    public override bool IsValid()
    {
      return _profiles.ActiveProfile != null;
    }
  }
}
