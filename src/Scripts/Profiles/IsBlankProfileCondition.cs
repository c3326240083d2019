/*
 * FSM condition asset that passes only when ProfilesData is assigned, has an active profile, and
 * that profile is flagged blank. Any missing link makes it fail.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  [CreateAssetMenu(fileName = "IsBlankProfileCondition", menuName = "MetalSlug/PlayerRun/Profiles/IsBlankProfileCondition")]
  internal class IsBlankProfileCondition : FsmCondition
  {
    [SerializeField] private ProfilesData _profiles;
    
    public override bool IsValid()
    {
      return _profiles.IsNotNull() && _profiles.ActiveProfile != null && _profiles.ActiveProfile.blank;
    }
  }
}
