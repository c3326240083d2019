using Values;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  [CreateAssetMenu(fileName = "ProfileListValue", menuName = "MetalSlug/PlayerRun/Profiles/ProfileListValue")]
  internal class ProfileListValue : ListValue<ProfileEntry>
  { }
}
