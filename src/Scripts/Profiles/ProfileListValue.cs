/*
 * Creatable asset holding a list of ProfileEntry items, used as the source the profile selector
 * draws from.
 */
using Values;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  [CreateAssetMenu(fileName = "ProfileListValue", menuName = "MetalSlug/PlayerRun/Profiles/ProfileListValue")]
  internal class ProfileListValue : ListValue<ProfileEntry>
  { }
}
