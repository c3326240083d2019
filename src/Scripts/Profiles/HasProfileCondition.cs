/*
 * FSM condition asset that passes when the referenced ProfilesData holds at least one profile.
 * With zero profiles it fails.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  [CreateAssetMenu(fileName = "HasProfileCondition", menuName = "MetalSlug/PlayerRun/Profiles/HasProfileCondition")]
  public class HasProfileCondition : FsmCondition
  {
    #region Serialized

    [SerializeField] private ProfilesData _profiles;

    #endregion
    
    public override bool IsValid()
    {
      return _profiles.ProfilesCount > 0;
    }
  }
}
